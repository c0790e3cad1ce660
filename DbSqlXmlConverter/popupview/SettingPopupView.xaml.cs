/*
 * Popup that lets the user choose ascending or descending order. The choice goes into the shared
 * GeneralHelper.CurrentOrder, and a fresh BrowseFilePage is opened for the same path and title.
 * Callers can await PopupClosedTask, which completes with _IsOk when the popup disappears.
 */
using DbSqlXmlConverter.helper;
using DbSqlXmlConverter.service;
using DbSqlXmlConverter.view;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DbSqlXmlConverter.popupview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPopupView : PopupPage
    {
        /// <summary>
        /// Created in OnAppearing, so PopupClosedTask is only usable after the popup has appeared.
        /// </summary>
        TaskCompletionSource<bool> taskCompletionSource;
        bool _IsOk;

        public Task<bool> PopupClosedTask
        {
            get { return taskCompletionSource.Task; }
        }

        string path;
        bool isFromRoot;
        string title;
        string orderType;

        public SettingPopupView(string path, bool isFromRoot, string title, string orderType)
        {
            this.path = path;
            this.isFromRoot = isFromRoot;
            this.title = title;
            this.orderType = orderType;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Completes the awaited task on close; SetResult can succeed only once per source
            // instance.
            taskCompletionSource.SetResult(_IsOk);
        }

        async void Ascending_Clicked(object sender, EventArgs e)
        {
            // Drops the current page, which is not awaited, before pushing a replacement that uses
            // the new order. The replacement page is always opened with isFromRoot false, whatever
            // this popup was given.
            Navigation.PopAsync();
            GeneralHelper.CurrentOrder = GeneralHelper.Ascending;
            await this.Navigation.PushAsync(new BrowseFilePage(path, false, title, GeneralHelper.CurrentOrder));
            // Closes this popup only if one is still on the popup stack, so an empty stack is
            // never popped.
            if (PopupNavigation.Instance.PopupStack.Any())
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
        }

        async void Descending_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
            GeneralHelper.CurrentOrder = GeneralHelper.Descending;
            await this.Navigation.PushAsync(new BrowseFilePage(path, false, title, GeneralHelper.CurrentOrder));
            if (PopupNavigation.Instance.PopupStack.Any())
            {
                await PopupNavigation.Instance.PopAsync(true);
            }

        }

    }
}
