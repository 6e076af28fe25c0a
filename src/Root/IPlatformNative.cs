/*
 * Native platform contract for sharing text or an image, showing and hiding a preloader, sending
 * mail, and dialogs; confirm buttons default to Ok/Cancel, alert to Ok.
 */
using UnityEngine;

namespace Root
{
    public interface IPlatformNative
    {
        void    Share(string title, string message);
        void    Share(string title, string message, Texture2D image);
        void    ShowPreloader();
        void    HidePreloader();
        void    SendMail(string title, string message, string address);
        void    ShowConfirm(string title, string message, System.Action<bool> callback = null, string positiveBtnText = "Ok", string negativeBtnText = "Cancel");
        void    ShowAlert(string title, string message, System.Action<bool> callback = null, string btnText = "Ok");
    }
}
