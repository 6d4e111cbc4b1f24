namespace Assets.Scripts
{
    /// <summary>
    /// Character choice. The chosen character is static so that the game, its sounds and the
    /// result view can read it.
    /// </summary>
    public class CharacterSelectView : ViewBase
    {
        public static Character Character;
        public MenuView MenuView;
        public SongsView SongsView;

        public void SelectCharacter(Character character)
        {
            Character = character;
            SwitchTo(SongsView);
        }

        public void GoBack()
        {
            SwitchTo(MenuView);
        }

        protected override void OnBackKey()
        {
            GoBack();
        }
    }
}
