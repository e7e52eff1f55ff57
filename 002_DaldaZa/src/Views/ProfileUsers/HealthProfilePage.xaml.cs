/*
 * Builds a health profile screen in code: a gradient header with a round, cached profile photo, a
 * name and a state-and-country line, then a summary card of three bound values, and a list of
 * cards below, all inside one ScrollView. Texts and images bind by property name to a
 * HealthProfileViewModel set as the binding context. Colors and fonts come from dynamic resource
 * keys. The list calls LoadDataTemplate to build each card.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Cards;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DaldaZa.ViewModels.ProfileUsers;

namespace DaldaZa.Views.ProfileUsers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthProfilePage : ContentPage
    {
        public HealthProfilePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Styles.xaml is loaded before the LabelStyle and BoxViewStyle lookups, so those keys must
        /// exist there. The summary card sits at the bottom of header row 0. The list border's -69
        /// top margin slides it up behind that card, and its 61 padding pushes the first item down
        /// again, so the net top offset is -8.
        /// </summary>
        private void InitializeComponent()
        {
            var styles = new ResourceDictionary();
            styles.SetAndLoadSource(new Uri("Styles.xaml", UriKind.RelativeOrAbsolute), "Views/ProfileUsers/Styles.xaml", typeof(HealthProfilePage).GetTypeInfo().Assembly, null);
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(styles);

            NavigationPage.SetHasNavigationBar(this, false);

            var viewModel = new HealthProfileViewModel();

            BindingContext = viewModel;

            var labelStyle = (Style)styles["LabelStyle"];
            var boxViewStyle = (Style)styles["BoxViewStyle"];
            double lineHeight = Device.RuntimePlatform == Device.Android ? 1.5 : -1;
            bool isPhone = Device.Idiom == TargetIdiom.Phone;

            // Header with gradient, profile picture, name and location
            var header = new Grid
            {
                RowSpacing = 0,
                HeightRequest = 361
            };
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var gradientBrush = new SfLinearGradientBrush();
            gradientBrush.GradientStops.Add(new SfGradientStop { Color = Color.FromHex("#00766C"), Offset = 0 });
            gradientBrush.GradientStops.Add(new SfGradientStop { Color = Color.FromHex("#009624"), Offset = 1 });
            var gradientView = new SfGradientView { BackgroundBrush = gradientBrush };
            Grid.SetRowSpan(gradientView, 3);
            header.Children.Add(gradientView);

            var profileImageSource = new UriImageSource
            {
                CacheValidity = TimeSpan.FromDays(14),
                CachingEnabled = true
            };
            profileImageSource.SetBinding(UriImageSource.UriProperty, "ProfileImage");

            var profileImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = profileImageSource
            };
            profileImage.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

            var profileBorder = new SfBorder
            {
                Margin = new Thickness(0, 56, 0, 8),
                HeightRequest = 120,
                WidthRequest = 120,
                CornerRadius = new Thickness(60),
                BorderWidth = 2,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = profileImage
            };
            profileBorder.SetDynamicResource(SfBorder.BorderColorProperty, "Gray-White");
            profileBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-White");
            header.Children.Add(profileBorder);

            var nameLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 2),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = lineHeight
            };
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "ProfileName");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            nameLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");
            header.Children.Add(nameLabel);

            var stateSpan = new Span();
            stateSpan.SetBinding(Span.TextProperty, "State");
            var countrySpan = new Span();
            countrySpan.SetBinding(Span.TextProperty, "Country");
            var location = new FormattedString();
            location.Spans.Add(stateSpan);
            location.Spans.Add(new Span { Text = " " });
            location.Spans.Add(countrySpan);

            var locationLabel = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                LineHeight = lineHeight,
                FormattedText = location
            };
            Grid.SetRow(locationLabel, 2);
            locationLabel.SetDynamicResource(Label.TextColorProperty, "Gray-White");
            locationLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            header.Children.Add(locationLabel);

            // List of profile cards
            var cardList = new SfListView
            {
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemSpacing = new Thickness(16, 8),
                ItemSize = 74,
                IsScrollingEnabled = false,
                AutoFitMode = AutoFitMode.Height,
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            cardList.SetBinding(SfListView.ItemsSourceProperty, "cardItemsProfile");

            var listBorder = new SfBorder
            {
                Margin = new Thickness(0, -69, 0, 0),
                Padding = new Thickness(0, 61, 0, 0),
                CornerRadius = new Thickness(14, 14, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                BorderWidth = 0,
                Content = cardList
            };
            Grid.SetRow(listBorder, 1);
            listBorder.SetDynamicResource(SfBorder.BackgroundColorProperty, "Gray-100");

            // Summary card: code, seniority and vacations
            var summaryGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                WidthRequest = isPhone ? 343 : 480,
                HeightRequest = 90
            };
            summaryGrid.RowDefinitions.Add(new RowDefinition());
            summaryGrid.RowDefinitions.Add(new RowDefinition());
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition());
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition());
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition());

            var ageLabel = new Label
            {
                Style = labelStyle,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            ageLabel.SetBinding(Label.TextProperty, "Age");
            summaryGrid.Children.Add(ageLabel);

            var codeCaption = new Label
            {
                FontSize = 12,
                Text = "Código",
                Style = labelStyle,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(codeCaption, 1);
            codeCaption.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            codeCaption.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            summaryGrid.Children.Add(codeCaption);

            var firstSeparator = new BoxView { Style = boxViewStyle };
            Grid.SetColumn(firstSeparator, 1);
            Grid.SetRowSpan(firstSeparator, 2);
            summaryGrid.Children.Add(firstSeparator);

            var seniorityLabel = new Label
            {
                Style = labelStyle,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(seniorityLabel, 0);
            Grid.SetColumn(seniorityLabel, 2);
            seniorityLabel.SetBinding(Label.TextProperty, "Antiguedad", BindingMode.TwoWay);
            summaryGrid.Children.Add(seniorityLabel);

            var seniorityCaption = new Label
            {
                Text = "Antiguedad",
                FontSize = 12,
                Style = labelStyle,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(seniorityCaption, 1);
            Grid.SetColumn(seniorityCaption, 2);
            seniorityCaption.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            seniorityCaption.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            summaryGrid.Children.Add(seniorityCaption);

            var secondSeparator = new BoxView { Style = boxViewStyle };
            Grid.SetColumn(secondSeparator, 3);
            Grid.SetRowSpan(secondSeparator, 2);
            summaryGrid.Children.Add(secondSeparator);

            var pendingLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Style = labelStyle
            };
            Grid.SetRow(pendingLabel, 0);
            Grid.SetColumn(pendingLabel, 4);
            pendingLabel.SetBinding(Label.TextProperty, "Pendientes", BindingMode.TwoWay);
            summaryGrid.Children.Add(pendingLabel);

            var vacationCaption = new Label
            {
                Text = "Vacaciones",
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Style = labelStyle
            };
            Grid.SetRow(vacationCaption, 1);
            Grid.SetColumn(vacationCaption, 4);
            vacationCaption.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            vacationCaption.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            summaryGrid.Children.Add(vacationCaption);

            var summaryCard = new SfCardView
            {
                CornerRadius = new Thickness(4),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(16, 0, 16, 24),
                BorderWidth = 0,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = isPhone ? 343 : 736,
                Content = summaryGrid
            };
            Grid.SetRow(summaryCard, 0);
            summaryCard.SetDynamicResource(SfCardView.BackgroundColorProperty, "Gray-White");

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.Children.Add(header);
            mainGrid.Children.Add(listBorder);
            mainGrid.Children.Add(summaryCard);

            Content = new ScrollView { Content = mainGrid };
        }

        /// <summary>
        /// One profile card: its icon, the category and its value.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Runs once per list item. Its bindings resolve against that item's ImagePath,
            // Category and CategoryValue.
            var image = new Image
            {
                HeightRequest = 40,
                WidthRequest = 40,
                VerticalOptions = LayoutOptions.Center
            };
            image.SetBinding(Image.SourceProperty, "ImagePath");

            var categoryLabel = new Label { FontSize = 12 };
            categoryLabel.SetBinding(Label.TextProperty, "Category");
            categoryLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
            categoryLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");

            var valueLabel = new Label { FontSize = 16 };
            valueLabel.SetBinding(Label.TextProperty, "CategoryValue");
            valueLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            valueLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-SemiBold");

            var texts = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.Center };
            texts.Children.Add(categoryLabel);
            texts.Children.Add(valueLabel);

            // The Auto column fits the 40-wide icon, and the Star column gives the texts the
            // remaining width after 16 of spacing.
            var cardGrid = new Grid { Padding = new Thickness(16, 8), ColumnSpacing = 16 };
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cardGrid.Children.Add(image);
            Grid.SetColumn(texts, 1);
            cardGrid.Children.Add(texts);

            var card = new SfCardView
            {
                CornerRadius = new Thickness(4),
                BorderWidth = 0,
                HasShadow = true,
                Content = cardGrid
            };
            card.SetDynamicResource(SfCardView.BackgroundColorProperty, "Gray-White");
            return card;
        }
    }
}
