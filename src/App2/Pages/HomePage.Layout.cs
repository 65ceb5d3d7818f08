/*
 * Builds the dashboard page in code: two filter pickers, four task summary cards each followed by
 * a hidden list of three priority rows, NEW TASK and REPORTS buttons, and a loading overlay
 * stacked above everything in an AbsoluteLayout inside a ScrollView.
 */
using System;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms;

namespace App2.Pages
{

    public partial class HomePage : ContentPage
    {
        private Picker dataPicker, createdPicker;
        private Label totaltaskt, totaltaskHigh, totaltaskNormal, totaltaskLow;
        private Label totalprocesst, processingtaskHigh, processingtaskNormal, processingtaskLow;
        private Label totalcomplatedt, compltedtaskHigh, compltedtaskNormal, compltedtaskLow;
        private Label taskpanddingt, penddingHigh, penddingNormal, penddingLow, pendingCaption;
        private StackLayout totaltasklayout, processinglayout, completedlayout, penddinlayout, MainLayout;
        private Button newtask;
        private SfCircularProgressBar Sfpbar;
        /// <summary>
        /// The loading overlay; it starts hidden and its proportional bounds cover the whole page.
        /// </summary>
        private ContentView popupView;
        private string data, createdtype;

        /// <summary>
        /// Builds the dashboard in code; the pending card's caption label is swapped for
        /// pendingCaption after creation.
        /// </summary>
        private void InitializeComponent()
        {
            var accentColor = Color.FromHex("#137CA6");
            var veryImportantColor = Color.FromHex("#D41515");
            var importantColor = Color.FromHex("#FF902B");
            var routineColor = Color.FromHex("#16A122");

            Label CreateCountLabel(string text, Color textColor)
            {
                return new Label
                {
                    Text = text,
                    TextColor = textColor,
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
            }

            Label CreatePriorityCount(string text)
            {
                return new Label
                {
                    Text = text,
                    TextColor = Color.White,
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.End
                };
            }

            Frame CreateSummaryCard(int row, Color iconBackground, string iconSource, Label countLabel, string caption, Color textColor, EventHandler tapped)
            {
                var iconHolder = new StackLayout
                {
                    HeightRequest = 60,
                    WidthRequest = 60,
                    BackgroundColor = iconBackground,
                    HorizontalOptions = LayoutOptions.Start
                };
                iconHolder.Children.Add(new Image
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 20,
                    Source = iconSource
                });

                var texts = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Vertical
                };
                texts.Children.Add(countLabel);
                texts.Children.Add(new Label
                {
                    Text = caption,
                    TextColor = textColor,
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                });

                var content = new StackLayout { Orientation = StackOrientation.Horizontal };
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                content.GestureRecognizers.Add(tap);
                content.Children.Add(iconHolder);
                content.Children.Add(texts);

                var card = new Frame
                {
                    BackgroundColor = Color.White,
                    HasShadow = true,
                    CornerRadius = 5,
                    Padding = 0,
                    Content = content
                };
                Grid.SetRow(card, row);
                return card;
            }

            StackLayout CreatePriorityRow(Color background, string caption, Label countLabel, EventHandler tapped)
            {
                var content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                content.Children.Add(new Label
                {
                    Text = caption,
                    TextColor = Color.White,
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                });
                content.Children.Add(countLabel);

                var frame = new Frame
                {
                    BackgroundColor = background,
                    HasShadow = true,
                    CornerRadius = 5,
                    Padding = 15,
                    Content = content
                };
                Grid.SetRow(frame, 0);

                var row = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                row.GestureRecognizers.Add(tap);
                row.Children.Add(frame);
                return row;
            }

            StackLayout CreatePriorityList(StackLayout high, StackLayout normal, StackLayout low)
            {
                var list = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    Orientation = StackOrientation.Vertical,
                    IsVisible = false
                };
                list.Children.Add(high);
                list.Children.Add(normal);
                list.Children.Add(low);
                return list;
            }

            BackgroundColor = Color.FromHex("#F1F1F1");
            Title = "Dashboard";

            var notificationItem = new ToolbarItem { Text = "Notifications" };
            notificationItem.Clicked += Notification_Clicked;
            ToolbarItems.Add(notificationItem);

            // Filters
            dataPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "Select Data",
                TextColor = accentColor,
                FontSize = 15,
                TitleColor = accentColor,
                ItemsSource = new[] { "This Month", "This Week" }
            };
            dataPicker.SelectedIndexChanged += TimePicker_slectedIntexChanged;

            createdPicker = new Picker
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Title = "All",
                TextColor = accentColor,
                FontSize = 15,
                TitleColor = accentColor,
                ItemsSource = new[] { "All", "Created" }
            };
            createdPicker.SelectedIndexChanged += CreatedPicker_slectedIntexChanged;

            var filterGrid = new Grid { Margin = new Thickness(0, 0, 0, 5) };
            filterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            filterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            filterGrid.Children.Add(new Frame { BackgroundColor = Color.White, HasShadow = true, Content = dataPicker }, 0, 0);
            filterGrid.Children.Add(new Frame { BackgroundColor = Color.White, HasShadow = true, Content = createdPicker }, 1, 0);

            // Task summaries
            totaltaskt = CreateCountLabel("--", Color.FromHex("#5D9CEC"));
            totaltaskHigh = CreatePriorityCount("10");
            totaltaskNormal = CreatePriorityCount("40");
            totaltaskLow = CreatePriorityCount("20");

            totalprocesst = CreateCountLabel("--", Color.FromHex("#7266BA"));
            processingtaskHigh = CreatePriorityCount("10");
            processingtaskNormal = CreatePriorityCount("40");
            processingtaskLow = CreatePriorityCount("20");

            totalcomplatedt = CreateCountLabel("--", Color.FromHex("#36BC9B"));
            compltedtaskHigh = CreatePriorityCount("10");
            compltedtaskNormal = CreatePriorityCount("40");
            compltedtaskLow = CreatePriorityCount("20");

            taskpanddingt = CreateCountLabel("10", importantColor);
            penddingHigh = CreatePriorityCount("10");
            penddingNormal = CreatePriorityCount("40");
            penddingLow = CreatePriorityCount("20");

            var summaries = new StackLayout { Orientation = StackOrientation.Vertical };

            summaries.Children.Add(CreateSummaryCard(0, Color.FromHex("#387EE8"), "total_invoice_icon.png", totaltaskt, "TOTAL TASK", Color.FromHex("#5D9CEC"), OnTotalTask));
            totaltasklayout = CreatePriorityList(
                CreatePriorityRow(veryImportantColor, "Very Important", totaltaskHigh, OnTotalHightClick),
                CreatePriorityRow(importantColor, "Important", totaltaskNormal, OnTotalNormalClick),
                CreatePriorityRow(routineColor, "Routine", totaltaskLow, OnTotalLowClick));
            summaries.Children.Add(totaltasklayout);

            summaries.Children.Add(CreateSummaryCard(1, Color.FromHex("#574AA5"), "total_customer_icon.png", totalprocesst, "TASK PROCESSING", Color.FromHex("#7266BA"), OnProcessing));
            processinglayout = CreatePriorityList(
                CreatePriorityRow(veryImportantColor, "Very Important", processingtaskHigh, OnProcessingHightClick),
                CreatePriorityRow(importantColor, "Important", processingtaskNormal, OnProcessingNormalClick),
                CreatePriorityRow(routineColor, "Routine", processingtaskLow, OnProcessingLowClick));
            summaries.Children.Add(processinglayout);

            summaries.Children.Add(CreateSummaryCard(2, Color.FromHex("#24886C"), "total_item_icon.png", totalcomplatedt, "TASK COMPLETED", Color.FromHex("#36BC9B"), OnComleted));
            completedlayout = CreatePriorityList(
                CreatePriorityRow(veryImportantColor, "Very Important ", compltedtaskHigh, OnCompletedHightClick),
                CreatePriorityRow(importantColor, "Important", compltedtaskNormal, OnCompletedNormalClick),
                CreatePriorityRow(routineColor, "Routine", compltedtaskLow, OnCompletedLowClick));
            summaries.Children.Add(completedlayout);

            pendingCaption = new Label
            {
                Text = "TASK PENDING",
                TextColor = importantColor,
                FontSize = 10,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            var pendingCard = CreateSummaryCard(3, Color.FromHex("#C75C10"), "total_item_icon.png", taskpanddingt, "TASK PENDING", importantColor, OnPendding);
            var pendingTexts = (StackLayout)((StackLayout)pendingCard.Content).Children[1];
            pendingTexts.Children[1] = pendingCaption;
            summaries.Children.Add(pendingCard);
            penddinlayout = CreatePriorityList(
                CreatePriorityRow(veryImportantColor, "Very Important", penddingHigh, OnPenddingHightClick),
                CreatePriorityRow(importantColor, "Important", penddingNormal, OnPenddingNormalClick),
                CreatePriorityRow(routineColor, "Routine", penddingLow, OnPenddingLowClick));
            summaries.Children.Add(penddinlayout);

            // Separator
            var separator = new StackLayout
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 10, 0, 10),
                BackgroundColor = accentColor
            };

            // Actions
            newtask = new Button
            {
                Text = "NEW TASK",
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5,
                BackgroundColor = accentColor
            };
            newtask.Clicked += NewTask_Clicked;

            var reportButton = new Button
            {
                Text = "REPORTS",
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5,
                BackgroundColor = accentColor
            };
            reportButton.Clicked += REPORTBtn;

            var actionGrid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
            actionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            actionGrid.Children.Add(newtask, 0, 0);
            actionGrid.Children.Add(reportButton, 1, 0);

            MainLayout = new StackLayout
            {
                Margin = new Thickness(15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            MainLayout.Children.Add(filterGrid);
            MainLayout.Children.Add(summaries);
            MainLayout.Children.Add(separator);
            MainLayout.Children.Add(actionGrid);

            // Loading overlay
            Sfpbar = new SfCircularProgressBar
            {
                IsIndeterminate = true,
                ProgressColor = accentColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var loadingBox = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HeightRequest = 150,
                WidthRequest = 300
            };
            loadingBox.Children.Add(Sfpbar);
            loadingBox.Children.Add(new Label
            {
                Text = "Loading...",
                TextColor = accentColor,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });

            var loadingHolder = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            loadingHolder.Children.Add(loadingBox);

            popupView = new ContentView
            {
                BackgroundColor = Color.FromHex("#C0808080"),
                Padding = new Thickness(10, 0),
                IsVisible = false,
                Content = loadingHolder
            };
            AbsoluteLayout.SetLayoutBounds(popupView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(popupView, AbsoluteLayoutFlags.All);

            var rootLayout = new AbsoluteLayout
            {
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.Children.Add(MainLayout);
            rootLayout.Children.Add(popupView);

            Content = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = rootLayout
            };
        }
    }
}
