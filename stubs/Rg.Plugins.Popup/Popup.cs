// Stand-in for the popup library: popup pages kept on a stack over the app's main page, printed when they open and close.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        internal static bool IsInitialized { get; private set; }

        public static void Init(Android.Content.Context context) => IsInitialized = true;
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { None, Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation { }

    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public Animations.IPopupAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new Navigation();

        sealed class Navigation : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => stack;

            // As on Android, the popup's parent is the app's main page, so its Navigation is the app's.
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (!Popup.IsInitialized)
                    throw new InvalidOperationException("Popup.Init was not called");
                page.Parent = Application.Current.MainPage;
                page.IsPlatformEnabled = true;
                stack.Add(page);
                Console.WriteLine($"popup opened: {page.GetType().Name}");
                page.SendAppearing();
                // The animate argument is ignored and the returned task is already complete. The
                // popup library animates the page before its task ends.
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (stack.Count == 0)
                    throw new InvalidOperationException("No page in the popup stack");
                var page = stack[stack.Count - 1];
                page.SendDisappearing();
                stack.Remove(page);
                page.Parent = null;
                Console.WriteLine($"popup closed: {page.GetType().Name}");
                return Task.CompletedTask;
            }
        }
    }
}
