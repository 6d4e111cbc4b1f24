/*
 * Gallery screen. Showing it empties the search field and filters with an empty query, which
 * brings every item back. Each later filter call activates only the items whose ContainsString
 * matches. The remaining buttons switch to neighbouring views.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    public class GalleryView : ViewBase
    {
		public GalleryItem[] GalleryItems;
        public InputField InputField;
		public CharacterSelectView CharacterSelectView;
		public SongsView SongsView;
		public ShopView ShopView;
		public SettingsView SettingsView;

        protected override void OnShow()
        {
            InputField.text = string.Empty;
            FilterItems(string.Empty);
        }

        public void FilterItems(string searchString)
        {
            foreach (var galleryItem in GalleryItems)
            {
                galleryItem.gameObject.SetActive(galleryItem.ContainsString(searchString));
            }
        }

        public void OnSearchButtonClick()
        {
            InputField.ActivateInputField();
        }

		public void GoToSongsView()
		{
			SwitchTo (SongsView);
		}

		public void GoBack ()
		{
			SwitchTo (CharacterSelectView);
		}

		public void GoToShopView ()
		{
			SwitchTo (ShopView);
		}

		public void GoToSettingsView ()
		{
			// Settings is given this view as its BackView before the switch happens.
			SettingsView.BackView = this;
			SwitchTo (SettingsView);
		}
    }
}
