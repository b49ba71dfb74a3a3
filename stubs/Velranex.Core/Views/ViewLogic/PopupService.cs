// Stand-in for the maker's Velranex.Core framework, which can't be had: only what the library calls.
using System.Linq.Expressions;
using MudBlazor;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General.Popup;

namespace Velranex.Core.Views.ViewLogic
{
    /// <summary>
    /// Shows localized messages in MudBlazor's snackbar.
    /// </summary>
    public class PopupService
    {
        private readonly ISnackbar snackbar;
        private readonly ILocalizationService localization;

        public PopupService(ISnackbar snackbar, ILocalizationService localization)
        {
            this.snackbar = snackbar;
            this.localization = localization;
        }

        public void ShowToast<T>(ToastType type, Expression<Func<T, string>> selector, params object[] args) where T : new()
        {
            snackbar.Add(localization.GetString(selector, args), type switch
            {
                ToastType.Error => Severity.Error,
                _ => Severity.Normal
            });
        }
    }
}
