// The cross-promotion scenes: "CPMain" (the module's camera and manager, loaded additively by
// CPLoader) and the module scenes that CPManager loads additively on top of it: "CPAboutUs",
// "CpSettings", "CPPromo" and "CPNews". Each module scene holds the module on its root, with an
// orientation selector, and two layouts, "Landscape" and "Portrait", each a canvas, saved
// inactive: the selector switches on the one that fits the screen.
//
// The canvases are UI: here they stand, like the other UI prefabs, away from every scene (around
// CPOrigin), seen by the module's own camera, which reads the touches for them. A canvas is laid out
// in UI units (the landscape one is 1024 x 768, scaled to the camera's view), and its buttons are
// CPButtons: a box, a raycast receiver and the calls the scene wires to them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DPCommon;
using DRATEREX.Base.GameSettings;
using DRATEREX.CrossPromotion;
using DRATEREX.CrossPromotion.Settings.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Kit;

namespace Example {
    /// <summary>
    /// The stand-in's UI button: a tap that is released on its box runs the calls the scene wired
    /// to it, onClick's and, with its bool argument, onClickWithArgument's. Its order puts it in
    /// front of the buttons and panels below it, so that only the front one takes a tap.
    /// </summary>
    public sealed class CPButton : MonoBehaviour, IDPRaycastReceiverSortingProxy {
        [Serializable]
        public sealed class BoolEvent : UnityEvent<bool> { }

        [SerializeField] private UnityEvent onClick = new UnityEvent();
        [SerializeField] private BoolEvent onClickWithArgument = new BoolEvent();
        [SerializeField] private bool argument;
        [SerializeField] private int order;

        private DPRaycastReceiver receiver;

        public UnityEvent OnClick => onClick;
        public BoolEvent OnClickWithArgument => onClickWithArgument;

        private void OnEnable() {
            receiver = GetComponent<DPRaycastReceiver>();
            receiver.OnTouchAndRelease += Tapped;
        }

        private void OnDisable() {
            if (receiver != null) receiver.OnTouchAndRelease -= Tapped;
        }

        private void Tapped(DPRaycastHit hit) {
            onClick.Invoke();
            onClickWithArgument.Invoke(argument);
        }

        public int GetSortingLayerValue() => 0;
        public int GetOrderInLayer() => order;
    }

    public static class CrossPromotionScenes {
        /// <summary>Where the module's camera looks; the canvases stand there.</summary>
        public static readonly Vector2 CPOrigin = new Vector2(3000f, 1000f);
        public const float CameraHalfHeight = 5f;

        /// <summary>The canvases' sizes in UI units, landscape and portrait.</summary>
        public static readonly Vector2 LandscapeCanvas = new Vector2(1024, 768);
        public static readonly Vector2 PortraitCanvas = new Vector2(768, 1024);

        public const float SettingsRowHeight = 120f;
        public const float SettingsRowKnobX = 40f;
        public const float ScrollRectBottomPadding = 40f;

        /// <summary>The buttons' orders: banners at the back, then the settings panel and its buttons, then the confirmation.</summary>
        private const int BannerOrder = 0, PanelOrder = 10, PanelButtonOrder = 20, ConfirmationOrder = 30, ConfirmationButtonOrder = 40;

        /// <summary>Where each banner stands on its canvas (UI units from the centre) and its size.</summary>
        public static readonly Rect NewsBannerLandscape = new Rect(-400, -290, 200, 150), NewsBannerPortrait = new Rect(-250, -420, 220, 160);
        public static readonly Rect PromoBannerLandscape = new Rect(400, -290, 200, 150), PromoBannerPortrait = new Rect(250, -420, 220, 160);
        public static readonly Rect AboutUsBannerLandscape = new Rect(-300, 320, 150, 80), AboutUsBannerPortrait = new Rect(-200, 450, 150, 80);

        public static void Register() {
            EngineHost.RegisterScene("CPMain", BuildMain);
            EngineHost.RegisterScene(CPModuleType.CPAboutUs.ToString(), BuildAboutUs);
            EngineHost.RegisterScene(CPModuleType.CpSettings.ToString(), BuildSettings);
            EngineHost.RegisterScene(CPModuleType.CPPromo.ToString(), BuildPromo);
            EngineHost.RegisterScene(CPModuleType.CPNews.ToString(), BuildNews);
        }

        #region CPMain

        /// <summary>CPMain: the module's camera, with the manager and the animation manager on it.</summary>
        private static void BuildMain() {
            GameObject go = Go("CPCamera");
            go.transform.position = new Vector3(CPOrigin.x, CPOrigin.y, -10);
            Camera camera = Add<Camera>(go);
            camera.depth = 90;
            camera.orthographicSize = CameraHalfHeight;
            Add<CPManager>(go, ("cpCamera", camera));
            Add<CPAnimationManager>(go);
            // The touches on the module's canvases.
            Add<DPRaycastCamera>(go);
        }

        #endregion

        #region Canvas helpers

        /// <summary>A UI object: a rect transform at a point of its parent (UI units) with a size.</summary>
        private static GameObject UI(string name, Transform parent, float x, float y, float width, float height) {
            GameObject go = Go(name, parent, x, y);
            RectTransform rect = Add<RectTransform>(go);
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(width, height);
            return go;
        }

        private static GameObject UI(string name, Transform parent, Rect area) => UI(name, parent, area.x, area.y, area.width, area.height);

        private static Image Picture(GameObject go, string art, float width, float height) {
            Image image = Add<Image>(go);
            if (art != null) {
                image.sprite = Blank(width / 100f, height / 100f);
                image.sprite.name = art;
            }
            return image;
        }

        private static Text Label(GameObject go, string text) {
            Text label = Add<Text>(go);
            label.text = text;
            return label;
        }

        /// <summary>A button on a UI object: its box is the object's size.</summary>
        private static CPButton Button(GameObject go, int order, bool argument = false) {
            RectTransform rect = (RectTransform)go.transform;
            Box(go, rect.sizeDelta.x, rect.sizeDelta.y);
            Add<DPRaycastReceiver>(go);
            return Add<CPButton>(go, ("order", order), ("argument", argument));
        }

        /// <summary>A text in the module's language, by its key.</summary>
        private static void Localized(GameObject go, string key) =>
            Add<DPBaseLanguageTextSnippetCrossPromotion>(go, ("textKey", key), ("alwaysLocalized", true));

        /// <summary>A module scene's root, at the module's camera, with the selector added before the module.</summary>
        private static GameObject ModuleRoot(string name, out CPModuleOrientationSelector selector) {
            GameObject root = Go(name);
            root.transform.position = new Vector3(CPOrigin.x, CPOrigin.y, 0);
            selector = Add<CPModuleOrientationSelector>(root);
            return root;
        }

        /// <summary>The two layouts, canvases scaled to the camera's view, saved inactive.</summary>
        private static (GameObject landscape, GameObject portrait) Layouts(GameObject root, CPModuleOrientationSelector selector) {
            GameObject Layout(string name, Vector2 size) {
                GameObject go = UI(name, root.transform, 0, 0, size.x, size.y);
                go.transform.localScale = Vector3.one * (2 * CameraHalfHeight / size.y);
                Add<Canvas>(go);
                go.SetActive(false);
                return go;
            }
            GameObject landscape = Layout("Landscape", LandscapeCanvas);
            GameObject portrait = Layout("Portrait", PortraitCanvas);
            Set(selector, ("landscape", landscape), ("portrait", portrait));
            return (landscape, portrait);
        }

        /// <summary>A module's banner: its picture, the animator that slides it in and out, and, when it opens the module, a button.</summary>
        private static GameObject Banner(Transform layout, Rect area, string art, string controller, out Animator animator) {
            GameObject banner = UI("Banner", layout, area);
            Picture(banner, art, area.width, area.height);
            animator = Add<Animator>(banner);
            animator.runtimeAnimatorController = new RuntimeAnimatorController { name = controller };
            return banner;
        }

        /// <summary>A module's animation module: its animators, and its animation type, the member named as their controller.</summary>
        private static void AnimationModule(GameObject root, string controller, params Animator[] animators) =>
            Add<CPAnimationModule>(root, ("animatorsList", animators.ToList()),
                ("animatorType", Enum.Parse(typeof(CPAnimationModule).GetNestedType("CPAnimationType", BindingFlags.NonPublic), controller)));

        #endregion

        #region About us

        /// <summary>CPAboutUs: the about-us module; a tap on its banner opens the grown-ups' settings past the parents' gate.</summary>
        private static void BuildAboutUs() {
            GameObject root = ModuleRoot(CPModuleType.CPAboutUs.ToString(), out CPModuleOrientationSelector selector);
            CPAboutUsManager manager = Add<CPAboutUsManager>(root);
            (GameObject landscape, GameObject portrait) = Layouts(root, selector);
            GameObject landscapeBanner = Banner(landscape.transform, AboutUsBannerLandscape, "CP_AboutUs_Banner", "CPAboutUs_AC", out Animator landscapeAnimator);
            GameObject portraitBanner = Banner(portrait.transform, AboutUsBannerPortrait, "CP_AboutUs_Banner", "CPAboutUs_AC", out Animator portraitAnimator);
            foreach (GameObject banner in new[] { landscapeBanner, portraitBanner }) {
                Button(banner, BannerOrder).OnClick.AddPersistentListener(manager, nameof(CPAboutUsManager.OnOpenModule));
            }
            AnimationModule(root, "CPAboutUs_AC", landscapeAnimator, portraitAnimator);
        }

        #endregion

        #region News

        /// <summary>
        /// CPNews: the news banner on each layout, with its speech bubble and pop-up; a tap on the
        /// banner opens the news page in the web view.
        /// </summary>
        private static void BuildNews() {
            GameObject root = ModuleRoot(CPModuleType.CPNews.ToString(), out CPModuleOrientationSelector selector);
            CPNewsUniWebView webView = Add<CPNewsUniWebView>(Go("WebView", root.transform));
            CPNewsManager manager = Add<CPNewsManager>(root, ("cpUniWebNewsView", webView));
            (GameObject landscape, GameObject portrait) = Layouts(root, selector);

            Animator NewsLayout(GameObject layout, Rect area) {
                GameObject banner = Banner(layout.transform, area, "CP_News_Banner", "CPNews_AC", out Animator animator);
                Button(banner, BannerOrder).OnClick.AddPersistentListener(manager, nameof(CPNewsManager.OnOpenModule));

                GameObject bubble = UI("Bubble", banner.transform, 0, area.height / 2 + 45, 240, 70);
                Picture(bubble, "CP_News_Bubble", 240, 70);
                Text bubbleText = Label(UI("Text", bubble.transform, 0, 0, 220, 60), string.Empty);

                GameObject popUp = UI("PopUp", banner.transform, area.width / 2 + 130, area.height / 2 + 60, 240, 180);
                Text popUpText = Label(UI("Text", popUp.transform, 0, -60, 220, 50), string.Empty);
                Image popUpImage = Picture(UI("Image", popUp.transform, 0, 25, 220, 120), null, 220, 120);

                Add<CPNewsDataManager>(layout,
                    ("newsBGImage", banner.GetComponent<Image>()),
                    ("newsPopUpImage", popUpImage),
                    ("bubbleSpeechText", bubbleText),
                    ("bubbleSpeechObjectToHide", bubble),
                    ("popUpObjectToHide", popUp),
                    ("popUpText", popUpText));
                return animator;
            }

            Animator landscapeAnimator = NewsLayout(landscape, NewsBannerLandscape);
            Animator portraitAnimator = NewsLayout(portrait, NewsBannerPortrait);
            Set(manager, ("cpNewsDataManager", landscape.GetComponent<CPNewsDataManager>()));
            AnimationModule(root, "CPNews_AC", landscapeAnimator, portraitAnimator);
        }

        #endregion

        #region Promo

        /// <summary>CPPromo: the promo banner on each layout, with its pop-up; a tap on the banner opens the promo page.</summary>
        private static void BuildPromo() {
            GameObject root = ModuleRoot(CPModuleType.CPPromo.ToString(), out CPModuleOrientationSelector selector);
            CPPromoUniWebView webView = Add<CPPromoUniWebView>(Go("WebView", root.transform));
            CPPromoManager manager = Add<CPPromoManager>(root, ("cpPromoUniWebView", webView));
            (GameObject landscape, GameObject portrait) = Layouts(root, selector);

            Animator PromoLayout(GameObject layout, Rect area) {
                GameObject banner = Banner(layout.transform, area, "CP_Promo_Banner", "CPPromo_AC", out Animator animator);
                Button(banner, BannerOrder).OnClick.AddPersistentListener(manager, nameof(CPPromoManager.OnOpenModule));

                GameObject popUp = UI("PopUp", banner.transform, -area.width / 2 - 130, area.height / 2 + 60, 240, 180);
                Text popUpText = Label(UI("Text", popUp.transform, 0, -60, 220, 50), string.Empty);
                Image popUpImage = Picture(UI("Image", popUp.transform, 0, 25, 220, 120), null, 220, 120);

                Add<CPPromoDataManager>(layout,
                    ("promoBGImage", banner.GetComponent<Image>()),
                    ("promoPopUpImage", popUpImage),
                    ("popUpObjectToHide", popUp),
                    ("popUpText", popUpText));
                return animator;
            }

            Animator landscapeAnimator = PromoLayout(landscape, PromoBannerLandscape);
            Animator portraitAnimator = PromoLayout(portrait, PromoBannerPortrait);
            AnimationModule(root, "CPPromo_AC", landscapeAnimator, portraitAnimator);
        }

        #endregion

        #region Settings

        /// <summary>What each settings row is called, by its type.</summary>
        private static readonly Dictionary<DPGameSettingsModuleType, string> RowTitles = new Dictionary<DPGameSettingsModuleType, string> {
            { DPGameSettingsModuleType.MUSIC, "Music" },
            { DPGameSettingsModuleType.SFX, "Sounds" },
            { DPGameSettingsModuleType.ADS, "Show our other games" },
            { DPGameSettingsModuleType.CUSTOM, string.Empty },
            { DPGameSettingsModuleType.RESETGAME, "Reset the game" },
            { DPGameSettingsModuleType.RESETIAP, "Restore purchases" }
        };

        /// <summary>The settings panel's parts on one layout.</summary>
        private sealed class SettingsLayout {
            public GameObject panel;
            public GameObject confirmation;
            public ScrollRect scrollRect;
        }

        /// <summary>
        /// CpSettings: on each layout, the settings panel (saved active, so that its rows are found
        /// when the module initializes; the module closes it) with a back button and a scroll view
        /// holding one row per setting, and the confirmation panel for a reset, saved inactive.
        /// </summary>
        private static void BuildSettings() {
            GameObject root = ModuleRoot(CPModuleType.CpSettings.ToString(), out CPModuleOrientationSelector selector);
            CPSettingsUIManager manager = Add<CPSettingsUIManager>(root);
            (GameObject landscape, GameObject portrait) = Layouts(root, selector);

            SettingsLayout landscapeSettings = SettingsPanels(landscape.transform, LandscapeCanvas, manager);
            SettingsLayout portraitSettings = SettingsPanels(portrait.transform, PortraitCanvas, manager);

            Set(manager,
                ("settingsPanelLandscape", landscapeSettings.panel),
                ("confirmationPanelLandscape", landscapeSettings.confirmation),
                ("settingsPanelPortrait", portraitSettings.panel),
                ("confirmationPanelPortrait", portraitSettings.confirmation),
                ("settingsScrollRect", landscapeSettings.scrollRect),
                ("scrollRectBottomPadding", ScrollRectBottomPadding));
        }

        private static SettingsLayout SettingsPanels(Transform layout, Vector2 canvas, CPSettingsUIManager manager) {
            float halfWidth = canvas.x / 2, halfHeight = canvas.y / 2;
            DPGameSettingsModuleType[] types = Enum.GetValues(typeof(DPGameSettingsModuleType)).Cast<DPGameSettingsModuleType>().ToArray();
            float listHeight = types.Length * SettingsRowHeight;

            GameObject panel = UI("SettingsPanel", layout, 0, 0, canvas.x, canvas.y);
            Picture(panel, "CP_Settings_Background", canvas.x, canvas.y);
            // The panel takes the taps that miss its buttons, so nothing behind it is touched.
            Button(panel, PanelOrder);
            Label(UI("Title", panel.transform, 0, halfHeight - 40, 300, 60), "Settings");
            // Top left, beside the home button's corner (which another camera reads).
            GameObject back = UI("BackButton", panel.transform, -halfWidth + 200, halfHeight - 70, 100, 100);
            Picture(back, "CP_Settings_Back", 100, 100);
            Button(back, PanelButtonOrder).OnClick.AddPersistentListener(manager, nameof(CPSettingsUIManager.OnBackButtonPressed));

            // The list: every row fits the view, so the scroll view never needs to scroll here.
            float viewWidth = Math.Min(760, canvas.x - 240);
            GameObject scrollView = UI("ScrollView", panel.transform, 60, -40, viewWidth, listHeight);
            GameObject viewport = UI("Viewport", scrollView.transform, 0, 0, viewWidth, listHeight);
            GameObject content = UI("Content", viewport.transform, 0, 0, viewWidth, listHeight);
            ScrollRect scrollRect = Add<ScrollRect>(scrollView);
            scrollRect.content = (RectTransform)content.transform;

            for (int i = 0; i < types.Length; i++) {
                float y = listHeight / 2 - SettingsRowHeight * (i + 0.5f);
                SettingsRow(content.transform, types[i], y, viewWidth, manager);
            }

            // The confirmation for a reset: a question, yes and no.
            GameObject confirmation = UI("ConfirmationPanel", layout, 0, 0, canvas.x, canvas.y);
            Button(confirmation, ConfirmationOrder);
            // Its buttons keep clear of the play button behind the canvas (the middle of the screen).
            GameObject window = UI("Window", confirmation.transform, 0, 0, 640, 360);
            Picture(window, "CP_Settings_Confirmation", 640, 360);
            Label(UI("Question", window.transform, 0, 80, 580, 120), "Do you really want to start the game again from the beginning?");
            ConfirmationButton(window.transform, "YesButton", -210, true, "Yes", manager);
            ConfirmationButton(window.transform, "NoButton", 210, false, "No", manager);
            confirmation.SetActive(false);

            return new SettingsLayout { panel = panel, confirmation = confirmation, scrollRect = scrollRect };
        }

        private static void ConfirmationButton(Transform window, string name, float x, bool decision, string key, CPSettingsUIManager manager) {
            GameObject go = UI(name, window, x, -100, 180, 100);
            Picture(go, "CP_Settings_" + name, 180, 100);
            GameObject label = UI("Label", go.transform, 0, 0, 160, 80);
            Label(label, key);
            Localized(label, key);
            Button(go, ConfirmationButtonOrder, decision).OnClickWithArgument
                .AddPersistentListener(manager, nameof(CPSettingsUIManager.OnConfirmationWindowButtonPressed));
        }

        /// <summary>
        /// A settings row: its title and a switch, a knob between the on and off pictures with its
        /// label on it; the reset rows' switch asks for confirmation instead.
        /// </summary>
        private static void SettingsRow(Transform content, DPGameSettingsModuleType type, float y, float width, CPSettingsUIManager manager) {
            GameObject row = UI("Row_" + type, content, 0, y, width, SettingsRowHeight);
            Text title = Label(UI("Title", row.transform, -width / 4, 0, width / 2 - 20, 80), RowTitles[type]);

            GameObject toggle = UI("Switch", row.transform, width / 4 + 40, 0, 220, 100);
            Image on = Picture(UI("On", toggle.transform, 55, 0, 110, 90), null, 110, 90);
            Image off = Picture(UI("Off", toggle.transform, -55, 0, 110, 90), null, 110, 90);
            GameObject knob = UI("Knob", toggle.transform, SettingsRowKnobX, 0, 100, 90);
            Picture(knob, "CP_Settings_Knob", 100, 90);
            // The switches' labels are written by the module; the reset rows' stay as saved.
            bool reset = type == DPGameSettingsModuleType.RESETGAME || type == DPGameSettingsModuleType.RESETIAP;
            Text knobText = Label(UI("Label", knob.transform, 0, 0, 90, 60), reset ? "Go" : string.Empty);

            CPSettingsUIModule module = Add<CPSettingsUIModule>(row,
                ("moduleType", type),
                ("moduleButton", (RectTransform)knob.transform),
                ("onModuleImage", on),
                ("offModuleImage", off),
                ("onModuleSpriteActive", NamedBlank("CP_Settings_On_Active")),
                ("onModuleSpriteInactive", NamedBlank("CP_Settings_On_Inactive")),
                ("offModuleSpriteActive", NamedBlank("CP_Settings_Off_Active")),
                ("offModuleSpriteInactive", NamedBlank("CP_Settings_Off_Inactive")),
                ("moduleButtonText", knobText),
                ("moduleTitleText", title));

            CPButton button = Button(toggle, PanelButtonOrder);
            if (type == DPGameSettingsModuleType.RESETGAME) {
                button.OnClick.AddPersistentListener(manager, nameof(CPSettingsUIManager.OnResetProgressButtonPressed));
            } else {
                button.OnClick.AddPersistentListener(module, nameof(CPSettingsUIModule.OnButtonPressed));
            }
        }

        private static Sprite NamedBlank(string name) {
            Sprite sprite = Blank(1.1f, 0.9f);
            sprite.name = name;
            return sprite;
        }

        #endregion
    }
}
