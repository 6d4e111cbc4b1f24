/*
 * Navigation for the shop screen: buttons switch to songs, gallery or settings, and back returns
 * to character selection.
 */
namespace Assets.Scripts
{
    public class ShopView : ViewBase
    {
        public CharacterSelectView CharacterSelectView;
        public SongsView SongsView;
        public GalleryView GalleryView;
        public SettingsView SettingsView;

        public void GoToSongsView()
        {
            SwitchTo(SongsView);
        }

        public void GoToGalleryView()
        {
            SwitchTo(GalleryView);
        }

        public void GoBack()
        {
            SwitchTo(CharacterSelectView);
        }

        public void GoToSettingsView()
        {
            // Registering this view as BackView makes the settings back action return to the shop.
            SettingsView.BackView = this;
            SwitchTo(SettingsView);
        }
    }
}
