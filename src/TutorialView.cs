namespace Assets.Scripts
{
    /// <summary>
    /// Reached from settings; back returns there.
    /// </summary>
    public class TutorialView : ViewBase
    {
        public SettingsView SettingsView;

        public void GoBack()
        {
            SwitchTo(SettingsView);
        }

        protected override void OnBackKey()
        {
            GoBack();
        }
    }
}
