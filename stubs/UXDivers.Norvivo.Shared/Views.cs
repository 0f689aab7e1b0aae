// Stand-in for the UI kit UXDivers.Norvivo.Shared (no registry serves it): the views the app's XAML
// names, with only the properties it sets.
using System.Collections;
using Xamarin.Forms;

namespace UXDivers.Norvivo.Shared
{
	/// <summary>
	/// GridOptionsView rebuilds its children whenever any of its four properties changes, putting
	/// item i at column i % ColumnCount and row i / ColumnCount (three columns: the fifth item, i =
	/// 4, goes to column 1, row 1); CircleImage only stores BorderColor.
	/// </summary>
	public class Button : Xamarin.Forms.Button
	{
	}

	/// <summary>An image drawn in a circle with a border.</summary>
	public class CircleImage : Image
	{
		public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleImage), Color.Default);

		public Color BorderColor
		{
			get { return (Color)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}
	}

	/// <summary>A grid with one ItemTemplate view per ItemsSource item, ColumnCount to a row.</summary>
	public class GridOptionsView : Grid
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridOptionsView), null, propertyChanged: Rebuild);
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(GridOptionsView), null, propertyChanged: Rebuild);
		public static readonly BindableProperty ColumnCountProperty = BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(GridOptionsView), 1, propertyChanged: Rebuild);
		public static readonly BindableProperty RowCountProperty = BindableProperty.Create(nameof(RowCount), typeof(int), typeof(GridOptionsView), 1, propertyChanged: Rebuild);

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public DataTemplate ItemTemplate
		{
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}

		public int ColumnCount
		{
			get { return (int)GetValue(ColumnCountProperty); }
			set { SetValue(ColumnCountProperty, value); }
		}

		public int RowCount
		{
			get { return (int)GetValue(RowCountProperty); }
			set { SetValue(RowCountProperty, value); }
		}

		static void Rebuild(BindableObject bindable, object oldValue, object newValue)
		{
			var grid = (GridOptionsView)bindable;
			grid.Children.Clear();
			grid.RowDefinitions.Clear();
			grid.ColumnDefinitions.Clear();
			for (var c = 0; c < grid.ColumnCount; c++)
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			for (var r = 0; r < grid.RowCount; r++)
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			if (grid.ItemsSource == null || grid.ItemTemplate == null)
				return;
			var i = 0;
			foreach (var item in grid.ItemsSource)
			{
				var view = (View)grid.ItemTemplate.CreateContent();
				view.BindingContext = item;
				grid.Children.Add(view, i % grid.ColumnCount, i / grid.ColumnCount);
				i++;
			}
		}
	}
}
