// The stand-in device's screen: which page is visible (appearing and disappearing are sent as it
// changes), what it shows as text, with a number on every thing that can be touched.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace StandIn
{
	/// <summary>
	/// Stands in for the Android renderers with text. Update, which Phone runs after each
	/// main-thread step, compares the chain of visible pages with the last one: pages that left get
	/// Disappearing, innermost first, then new pages get IsPlatformEnabled and Appearing. Only
	/// WebViews get a real platform renderer, made through the registrar for the innermost page and
	/// disposed once their page is on neither navigation stack. Render rebuilds the text and
	/// renumbers every touchable thing from 1, so the number Act takes refers to the last Render;
	/// an action ignores a verb it was not made for, so tapping a slider's number does nothing.
	/// </summary>
	class Screen
	{
		List<Page> _shown = new List<Page>();
		readonly Dictionary<WebView, IDisposable> _webRenderers = new Dictionary<WebView, IDisposable>();
		readonly Dictionary<int, Action<string>> _actions = new Dictionary<int, Action<string>>();
		StringBuilder _text;
		int _count;

		public Page VisiblePage => _shown.LastOrDefault();

		/// <summary>The pages on screen, outermost first: the top modal page, else the main page, down
		/// through the navigation page's current page and the tabbed page's selected tab.</summary>
		static List<Page> VisibleChain()
		{
			var chain = new List<Page>();
			var main = Xamarin.Forms.Application.Current?.MainPage;
			if (main == null)
				return chain;
			var page = main.Navigation.ModalStack.LastOrDefault() ?? main;
			while (page != null)
			{
				chain.Add(page);
				page = (page as IPageContainer<Page>)?.CurrentPage;
			}
			return chain;
		}

		public void Update()
		{
			var chain = VisibleChain();
			if (chain.SequenceEqual(_shown))
				return;
			var old = _shown;
			_shown = chain;
			foreach (var page in Enumerable.Reverse(old).Where(p => !chain.Contains(p)))
				page.SendDisappearing();
			foreach (var page in chain.Where(p => !old.Contains(p)))
			{
				page.IsPlatformEnabled = true;
				page.SendAppearing();
			}
			var leaf = chain.LastOrDefault();
			if (leaf != null)
				foreach (var web in Descendants(leaf).OfType<WebView>().Where(w => !_webRenderers.ContainsKey(w)))
				{
					var renderer = Activator.CreateInstance(Registrar.Registered.GetHandlerTypeForObject(web));
					((dynamic)renderer).SetElement(web);
					_webRenderers[web] = (IDisposable)renderer;
				}
			foreach (var pair in _webRenderers.Where(p => !IsOnAStack(p.Key)).ToList())
			{
				pair.Value.Dispose();
				_webRenderers.Remove(pair.Key);
			}
		}

		static bool IsOnAStack(Element element)
		{
			while (element != null && !(element is Page))
				element = element.Parent;
			var navigation = Xamarin.Forms.Application.Current.MainPage.Navigation;
			var pages = navigation.ModalStack.Concat(navigation.NavigationStack).ToList();
			for (var page = element as Page; page != null; page = page.Parent as Page)
				if (pages.Contains(page))
					return true;
			return false;
		}

		static IEnumerable<Element> Descendants(Element element)
		{
			foreach (var child in ((IElementController)element).LogicalChildren)
			{
				yield return child;
				foreach (var grandChild in Descendants(child))
					yield return grandChild;
			}
		}

		public string Act(string verb, int number, string value)
		{
			Action<string> action;
			if (!_actions.TryGetValue(number, out action))
				return "Nothing is numbered " + number + ".";
			action(verb + " " + value);
			return null;
		}

		public string Render(AlertArguments alert)
		{
			_text = new StringBuilder();
			_actions.Clear();
			_count = 0;
			var main = Xamarin.Forms.Application.Current?.MainPage;
			var chain = VisibleChain();
			if (chain.Count == 0)
				return "(the screen is off)";
			var titles = main.Navigation.ModalStack.Count > 0 ? "" : string.Join(" > ", main.Navigation.NavigationStack.Select(p => string.IsNullOrEmpty(p.Title) ? "(untitled)" : p.Title));
			_text.AppendLine("==================== " + (titles.Length > 0 ? titles : "(full screen)"));
			foreach (var tabbed in chain.OfType<TabbedPage>())
			{
				var tabs = tabbed.Children.Select(t => Number(a => { if (a.StartsWith("tab ")) tabbed.CurrentPage = t; }) + " " + (t == tabbed.CurrentPage ? "*" + t.Title + "*" : t.Title));
				_text.AppendLine("tabs: " + string.Join("   ", tabs));
			}
			Write(chain.Last(), 0);
			if (alert != null)
			{
				_text.AppendLine("+-- ALERT: " + alert.Title);
				_text.AppendLine("|   " + alert.Message);
				_text.AppendLine("+-- answer: " + string.Join("  ", new[] { alert.Accept, alert.Cancel }.Where(b => b != null).Select(b => "[" + b + "]")));
			}
			return _text.ToString().TrimEnd();
		}

		string Number(Action<string> action)
		{
			_actions[++_count] = action;
			return "[" + _count + "]";
		}

		void Line(int depth, string text) => _text.AppendLine(new string(' ', depth * 2) + text);

		void Write(Element element, int depth)
		{
			var visual = element as VisualElement;
			if (visual != null && !visual.IsVisible)
				return;
			var view = element as View;
			var taps = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? new List<TapGestureRecognizer>();
			if (taps.Count > 0)
			{
				Line(depth, Number(a => { if (a.StartsWith("tap ")) taps.ForEach(t => t.SendTapped(view)); }) + " tappable:");
				depth++;
			}
			switch (element)
			{
				case Xamarin.Forms.Button button:
					Line(depth, Number(a => { if (a.StartsWith("tap ") && button.IsEnabled) button.SendClicked(); }) + " ( " + button.Text + " )" + (button.IsEnabled ? "" : " disabled"));
					return;
				case Label label:
					if (!string.IsNullOrWhiteSpace(label.Text))
						Line(depth, label.FontFamily == "FontAwesome" ? "<icon " + string.Join(" ", label.Text.Trim().Select(c => ((int)c).ToString("x"))) + ">" : label.Text.Trim());
					return;
				case Image image:
					Line(depth, "<image " + ImageName(image.Source) + (image.Opacity < 1 ? ", faded" : "") + ">");
					return;
				case WebView web:
					Line(depth, "<web page " + (web.Source as UrlWebViewSource)?.Url + ">");
					return;
				case Slider slider:
					Line(depth, Number(a => { if (a.StartsWith("slide ")) slider.Value = double.Parse(a.Substring(6), System.Globalization.CultureInfo.InvariantCulture); }) + " slider " + slider.Minimum + ".." + slider.Maximum + " at " + Math.Round(slider.Value));
					return;
				case ProgressBar progress:
					Line(depth, "progress " + Math.Round(progress.Progress * 100) + "%");
					return;
				case ActivityIndicator busy:
					if (busy.IsRunning)
						Line(depth, "(busy...)");
					return;
				case ListView list:
					WriteList(list, depth);
					return;
			}
			foreach (var child in ((IElementController)element).LogicalChildren)
				Write(child, depth);
		}

		static string ImageName(ImageSource source)
		{
			var file = (source as FileImageSource)?.File;
			return file == null ? "(none)" : Path.GetFileName(file);
		}

		void WriteList(ListView list, int depth)
		{
			var controller = (IListViewController)list;
			var pull = list.IsPullToRefreshEnabled ? Number(a => { if (a.StartsWith("pull ")) controller.SendRefreshing(); }) + " list (pull to refresh)" : "list";
			Line(depth, pull + (list.IsRefreshing ? ", refreshing..." : "") + ":");
			var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
			if (list.IsGroupingEnabled)
			{
				for (var g = 0; g < items.Count; g++)
				{
					var group = items.GetGroup(g);
					WriteCell(group.HeaderContent, depth + 1, null);
					for (var i = 0; i < group.Count; i++)
					{
						int groupIndex = g, index = i;
						WriteCell(group[i], depth + 2, () => list.NotifyRowTapped(groupIndex, index, null));
					}
				}
			}
			else
			{
				for (var i = 0; i < items.Count; i++)
				{
					int index = i;
					WriteCell(items[i], depth + 1, () => list.NotifyRowTapped(index, null));
				}
			}
			if (items.Count == 0)
				Line(depth + 1, "(empty)");
		}

		void WriteCell(Cell cell, int depth, Action tap)
		{
			var depthInside = depth;
			if (tap != null)
			{
				Line(depth, Number(a => { if (a.StartsWith("tap ")) tap(); }) + " row:");
				depthInside++;
			}
			var viewCell = cell as ViewCell;
			if (viewCell?.View != null)
				Write(viewCell.View, depthInside);
			else if (cell is TextCell textCell)
				Line(depthInside, textCell.Text);
		}
	}
}
