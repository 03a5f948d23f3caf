using System;
using UnityEngine;

namespace DRATEREX.CrossPromotion.Data
{
    /// <summary>
    /// Keeps the backend payload, parsed into CPData, and loads the images it names. A payload that
    /// doesn't parse leaves the data held before; OnParseDataFinished tells whether it parsed.
    /// </summary>
    public class CPDataManager
    {
        private static CPDataManager instance;

        public static bool IsPresent
        {
            get { return instance != null; }
        }

        public static CPDataManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CPDataManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// The last payload that parsed; null before any.
        /// </summary>
        public static CPData Data { get; private set; }

        public static bool HasDataBeenLoaded
        {
            get { return Data != null; }
        }

        /// <summary>
        /// True once every image of the current data is loaded: they load with the data.
        /// </summary>
        public static bool ImagesHasBeenLoaded
        {
            get { return Data != null; }
        }

        /// <summary>
        /// Raised after each Initialize, once the images are loaded: true when the payload parsed.
        /// </summary>
        public event Action<bool> OnParseDataFinished;

        public void Initialize(string jsonData)
        {
            CPData parsed = Parse(jsonData);
            if (parsed != null)
            {
                LoadImages(parsed);
                Data = parsed;
            }

            if (OnParseDataFinished != null)
            {
                OnParseDataFinished(parsed != null);
            }
        }

        private static CPData Parse(string jsonData)
        {
            if (string.IsNullOrEmpty(jsonData))
            {
                return null;
            }

            try
            {
                return CPData.Deserialize(typeof(CPData), jsonData) as CPData;
            }
            catch (Exception e)
            {
                Debug.LogError(typeof(CPDataManager).Name + ": the backend data doesn't parse: " + e.Message);
                return null;
            }
        }

        private static void LoadImages(CPData data)
        {
            if (data.newsPage != null)
            {
                data.newsPage.newsPageSprite = LoadImage(data.newsPage.newsPageImage);
                LoadPopUpImage(data.newsPage.popUpMsg);
            }
            if (data.promoPage != null)
            {
                data.promoPage.promoSprite = LoadImage(data.promoPage.promoImage);
                LoadPopUpImage(data.promoPage.popUpMsg);
            }

            CPDataAboutUs aboutUs = data.aboutUs;
            if (aboutUs == null)
            {
                return;
            }
            aboutUs.headerSprite = LoadImage(aboutUs.headerImage);
            LoadBlockImages(aboutUs.rateUsBlock);
            LoadBlockImages(aboutUs.newsletterBlock);
            LoadBlockImages(aboutUs.learnMoreAboutBlock);
            if (aboutUs.socialLinks != null)
            {
                foreach (CPDataSocialLink link in aboutUs.socialLinks)
                {
                    link.socialImageSprite = LoadImage(link.socialImage);
                }
            }
        }

        private static void LoadPopUpImage(CPDataPopUpMessage popUpMsg)
        {
            if (popUpMsg != null)
            {
                popUpMsg.imageSprite = LoadImage(popUpMsg.image);
            }
        }

        private static void LoadBlockImages(CPDataAboutUsBlock block)
        {
            if (block != null)
            {
                block.frontSprite = LoadImage(block.frontImage);
                block.bgSprite = LoadImage(block.bgImage);
            }
        }

        /// <summary>
        /// Nothing is downloaded here: each image the payload names is a blank placeholder sprite
        /// named after its source. No source gives no sprite.
        /// </summary>
        private static Sprite LoadImage(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return null;
            }

            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            sprite.name = source;
            return sprite;
        }
    }
}
