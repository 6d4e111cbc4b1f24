/*
 * Drives one gallery entry. On enable it shows either the locked or the unlocked button, based on
 * the song's three difficulty ranks. It answers case-insensitive substring searches against
 * SearchData. It can also write WallpaperTexture as a PNG into a fixed folder, creating that
 * folder first if it is missing.
 */
using System.IO;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts
{
    public class GalleryItem : MonoBehaviourBase
    {
        public GameObject LockedButton;
        public GameObject UnLockedButton;

        public string SearchData;
        public Song Song;
        public Texture2D WallpaperTexture;

        public void OnEnable()
        {
            Rank easyRank = Song.GetRank(Difficulty.Easy);
            Rank mediumRank = Song.GetRank(Difficulty.Medium);
            Rank hardRank = Song.GetRank(Difficulty.Hard);

            // Locked only when no difficulty of the song has a rank (all F); one ranked
            // difficulty is enough to count as unlocked.
            bool isLocked = easyRank == Rank.F && mediumRank == Rank.F && hardRank == Rank.F;

            LockedButton.SetActive(isLocked);
            UnLockedButton.SetActive(!isLocked);
        }

        /// <summary>
        /// A null or empty query matches every item, so clearing the search shows the whole
        /// gallery. Both sides are lowercased before comparing; for example, "Rock" matches
        /// SearchData "Classic ROCK Anthems".
        /// </summary>
        public bool ContainsString(string searchString)
        {
            if (string.IsNullOrEmpty(searchString))
            {
                return true;
            }

            if (SearchData.ToLower().Contains(searchString.ToLower()))
            {
                return true;
            }

            return false;
        }

        public void SaveWallpaper()
        {
            Save();
        }

        public void Save()
        {
            string destination = GetDestinationFolder();
            EnsureDestinationFolderExists(destination);

            byte[] bytes = WallpaperTexture.EncodeToPNG();
            // The file name comes from the texture's name, so saving a texture with the same name
            // again overwrites the earlier file.
            File.WriteAllBytes(destination + "/" + WallpaperTexture.name + ".png", bytes);
        }

        private string GetDestinationFolder()
        {
            return "/sdcard/DCIM/Camera/";
        }

        private void EnsureDestinationFolderExists(string destinationFolder)
        {
            // The folder is only created when it does not exist yet; Directory.CreateDirectory
            // also creates any missing parent folders.
            if (!Directory.Exists(destinationFolder))
            {
                Debug.Log(string.Format("Folder {0} doesn't exsit. Trying create new folder.", destinationFolder));
                Directory.CreateDirectory(destinationFolder);
            }
        }
    }
}
