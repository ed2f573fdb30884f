// Stands in for the Zenlalio local notification plugin: ILocalNotification, what each platform's notifier does.
namespace Zenlalio
{
    public interface ILocalNotification
    {
        void Initialize();
        bool IsNotificationPermitted();
        void OpenAppSetting();
        void Register(int delayTime, string message, string title, int id);
        void CancelAll();
        void CancelNotification(int id);
    }
}
