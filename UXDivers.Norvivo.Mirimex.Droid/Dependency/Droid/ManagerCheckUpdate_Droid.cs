/*
 * Fetches the settings JSON from CommonFunction.urlSettingsPercorso and deserializes it into
 * settings_parcorsi, returning null on a non-success status or on any exception.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using UXDivers.Norvivo.Mirimex.Managers;
using UXDivers.Norvivo.Mirimex.Dependency;
using UXDivers.Norvivo.Mirimex.Dependency.Droid;
using System.Net;

[assembly: Xamarin.Forms.Dependency(typeof(ManagerCheckUpdate_Droid))]

namespace UXDivers.Norvivo.Mirimex.Dependency.Droid
{
	public class ManagerCheckUpdate_Droid : IManagerCheckUpdate
	{

	    public async Task<settings_parcorsi> GetCheckUpdate()
		{
			try
			{

				// Zero makes ServicePointManager refresh DNS entries on every lookup instead of
				// reusing a cached address.
				System.Net.ServicePointManager.DnsRefreshTimeout = 0;
				using HttpClient httpClient = new HttpClient();
				Random rnd = new Random();
				// A random query value gives every request a different URL, so an earlier cached
				// response is not reused.
				var uriClientPercorsi = new Uri(CommonFunction.urlSettingsPercorso + "?random=" + rnd.Next().ToString());
				using HttpResponseMessage response = await httpClient.GetAsync(uriClientPercorsi);
				if (response.IsSuccessStatusCode)
				{
					var content = await response.Content.ReadAsStringAsync();
					return Newtonsoft.Json.JsonConvert.DeserializeObject<settings_parcorsi>(content);
				}
				else
					return null;
			}
			catch (Exception)
			{
				return null;
			}


		}
	}
}
