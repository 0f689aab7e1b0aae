/*
 * Maps a Forms font family name and font attributes to a bundled font file for the shared label
 * renderer, and registers this renderer for every Forms Label in the assembly. CustomFontFamily
 * and CustomFontFamilyData are parallel arrays: the family at index i in the first uses the
 * attribute and file pairs at the same index in the second. CheckIfCustomFont is the override the
 * shared base calls, and it reports whether a custom file applies and which one.
 */
using System;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.Label), typeof(UXDivers.Norvivo.Mirimex.CustomFontLabelRenderer))]

namespace UXDivers.Norvivo.Mirimex
{
    public class CustomFontLabelRenderer : UXDivers.Norvivo.Shared.NorvivoCustomFontLabelRenderer
    {
        /// <summary>
        /// Family names are compared exactly and case-sensitively, and each index must line up with
        /// the row at the same index in CustomFontFamilyData.
        /// </summary>
        static readonly string[] CustomFontFamily = new string[]
        {
            "FontAwesome",
            "FontTimesNewRoman",
            "FontMinionProRegular",
            "FontBodoni"
        };

        /// <summary>
        /// Each family lists None, Bold and Italic pairs that all point at the same single file, so
        /// the attributes do not select a different face.
        /// </summary>
        static readonly Tuple<Xamarin.Forms.FontAttributes, string>[][] CustomFontFamilyData = new Tuple<Xamarin.Forms.FontAttributes, string>[][]
        {
            new Tuple<Xamarin.Forms.FontAttributes, string>[]
            {
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.None, "fontawesome-webfont.ttf"),
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.Bold, "fontawesome-webfont.ttf"),
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.Italic, "fontawesome-webfont.ttf")
            },
            new Tuple<Xamarin.Forms.FontAttributes, string>[]
            {
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.None, "timesnewromn.ttf"),
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.Bold, "timesnewromn.ttf"),
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.Italic, "timesnewromn.ttf")
            } ,
            new Tuple<Xamarin.Forms.FontAttributes, string>[]
            {
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.None, "minionproregular.otf"),
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.Bold, "minionproregular.otf"),
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.Italic, "minionproregular.otf")
            },
            new Tuple<Xamarin.Forms.FontAttributes, string>[]
            {
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.None, "Bodoni.ttf"),
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.Bold, "Bodoni.ttf"),
                new Tuple<Xamarin.Forms.FontAttributes, string>(Xamarin.Forms.FontAttributes.Italic, "Bodoni.ttf")
            }
        };

        protected override bool CheckIfCustomFont(string fontFamily, Xamarin.Forms.FontAttributes attributes, out string fontFileName)
        {
            for (var i = 0 ; i < CustomFontFamily.Length ; ++i)
            {
                if (string.Equals(fontFamily, CustomFontFamily[i], StringComparison.InvariantCulture))
                {
                    foreach (var tuple in CustomFontFamilyData[i])
                    {
                        if (tuple.Item1 == attributes)
                        {
                            fontFileName = tuple.Item2;
                            return true;
                        }
                    }

                    // Once the family is found no other index can match, so the loop stops. A
                    // combined Bold|Italic value reaches this point with no matching pair and
                    // returns false, as does any unknown family.
                    break;
                }
            }

            fontFileName = null;
            return false;
        }
    }
}
