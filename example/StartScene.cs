// The "start" scene: the title screen, loaded additively by DPStarter. The camera comes down from
// the sky to the mall's front, its door opens, three animals (the panda host, the hippo and a girl)
// come out and wave, the logo falls in and the play button pops up; a tap on it enters the mall.
// Built as the scene file holds it: the objects, their components and the fields the scripts read.
// Art is missing (blank vector assets of the size the art would have); animation clips keep their
// names, lengths and events, but their curves are art too, so nothing moves along them here: the
// animals stand where the walk-in clip leaves them.
using System;
using System.Collections.Generic;
using System.Linq;
using DPCommon;
using DRATEREX.Base.Language;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using UnityEngine;
using static Example.Kit;

namespace Example {
    public static class StartScene {
        /// <summary>Where the camera starts (over the roof) and where the intro leaves it (the mall's front).</summary>
        public static readonly Vector3 CameraStart = new Vector3(0, 10, -10);
        public static readonly Vector3 CameraEnd = new Vector3(0, 0, -10);
        public const float CameraTransitionTime = 2.5f;

        /// <summary>The play button's centre and its tap box (world units), and the box that skips the intro.</summary>
        public static readonly Vector2 PlayButtonPosition = new Vector2(0, -0.6f);
        public static readonly Vector2 PlayButtonSize = new Vector2(2.6f, 2.6f);
        public static readonly Vector2 FullScreenSize = new Vector2(40f, 40f);

        /// <summary>The walk-in clip: the door opens at a quarter of it, the panda arrives, then the others.</summary>
        public const string WalkInClipName = "Animation_Start_Animals_WalkIn";
        public const float WalkInLength = 4f;
        public const float PandaArrives = 2.8f;
        public const float AnimalsArrive = 3.6f;

        /// <summary>The door's frames play at this rate: closed, opening, open, closing, closed.</summary>
        private const int DoorFrames = 8;
        private const float DoorFps = 4f;

        private const string ArtLayer = "Range_02";
        private const string FrontLayer = "FrontPlan";

        public static void Build() {
            // The scene's camera; the intro moves it from the sky down to the mall's front.
            Camera camera = HostScenes.SceneCamera(CameraEnd.x, CameraEnd.y);

            GameObject scene = Go("StartScene");
            BuildBackground(scene.transform);
            StreetSVGAnimator door = BuildDoor(scene.transform);
            Transform cameraStart = Go("CameraStartPoint", scene.transform).transform;
            cameraStart.position = CameraStart;
            Transform cameraEnd = Go("CameraEndPoint", scene.transform).transform;
            cameraEnd.position = CameraEnd;

            // The animals walk in under one animation, whose events tell the intro where they are.
            GameObject animals = Go("Animals", scene.transform);
            AnimationClip walkIn = Clip(WalkInClipName, WalkInLength, UnityEngine.WrapMode.Once,
                (PandaArrives, nameof(AnimationEventRecevier.OnPandaMoveInFinish)),
                (AnimalsArrive, nameof(AnimationEventRecevier.OnAnimalMoveInFinish)));
            Animation animalAnimation = AddAnimation(animals, walkIn, walkIn);
            Add<AnimationEventRecevier>(animals);

            StartSceneAnimal panda = BuildAnimal(animals.transform, "DrPanda", -4.3f, -4.6f, AnimalType.ZenleTix, AnimalCostumeType.Costume3, 0,
                Clip("Animation_Start_Walk_Panda", 1f, UnityEngine.WrapMode.ClampForever, (0.01f, nameof(StartSceneAnimal.Walk))),
                Clip("Animation_End_Panda", 2f, UnityEngine.WrapMode.ClampForever, (0.01f, nameof(StartSceneAnimal.WaveBothHands))));
            StartSceneAnimal hoopa = BuildAnimal(animals.transform, "Hoopa", 4.4f, -4.6f, AnimalType.AdultHippo, AnimalCostumeType.None, 20,
                Clip("Animation_Start_Walk_Hoopa", 1f, UnityEngine.WrapMode.ClampForever, (0.01f, nameof(StartSceneAnimal.Walk))),
                Clip("Animation_StartToEnd_Hoopa", 0.8f, UnityEngine.WrapMode.Once, (0.01f, nameof(StartSceneAnimal.Stand))),
                Clip("Animation_End_Hoopa", 2f, UnityEngine.WrapMode.ClampForever, (0.01f, nameof(StartSceneAnimal.WaveLeft))));
            StartSceneAnimal girl = BuildAnimal(animals.transform, "Girl", 2.3f, -4.8f, AnimalType.HumanChildYellowGirl, AnimalCostumeType.Costume7, 40,
                Clip("Animation_Start_Walk_Girl", 1f, UnityEngine.WrapMode.ClampForever, (0.01f, nameof(StartSceneAnimal.Walk))),
                Clip("Animation_StartToEnd_Girl", 0.7f, UnityEngine.WrapMode.Once, (0.01f, nameof(StartSceneAnimal.Jump))),
                Clip("Animation_End_Girl", 2f, UnityEngine.WrapMode.ClampForever, (0.01f, nameof(StartSceneAnimal.WaveRight))));

            StartSceneIntro intro = Add<StartSceneIntro>(Go("Intro", scene.transform),
                ("introCamera", camera),
                ("cameraStartPoint", cameraStart),
                ("cameraEndPoint", cameraEnd),
                ("cameraTransitionTime", CameraTransitionTime),
                ("drPanda", panda), ("hoopa", hoopa), ("girl", girl),
                ("door", door),
                ("animalAnimation", animalAnimation));

            StartSceneStartButton playButton = BuildPlayButton(scene.transform);
            StartSceneFlash flash = BuildFlash(camera.transform);
            StartSceneLogo logo = BuildLogo(scene.transform);

            // Last, so that every part has woken when the manager starts the framework.
            Add<StartSceneManager>(Go("StartSceneManager"),
                ("intro", intro), ("playButton", playButton), ("flash", flash), ("logo", logo));
        }

        #region Scenery

        private static void BuildBackground(Transform parent) {
            GameObject sky = Go("Sky", parent, 0, 8);
            VectorArt(sky, Svg("Start_Sky", 16, 16), "Default", 0);
            GameObject mall = Go("MallFront", parent, 0, 0);
            VectorArt(mall, Svg("Start_MallFront", 14, 10), "Default", 10);
            GameObject street = Go("Street", parent, 0, -4.2f);
            VectorArt(street, Svg("Start_Street", 16, 2), "Range_00", 0);

            // Two spotlights on the roof sweep the sky while the title shows.
            Lamp(parent, "LampLeft", -4.8f, 6.5f, 20f);
            Lamp(parent, "LampRight", 4.8f, 6.5f, -20f);
        }

        private static void Lamp(Transform parent, string name, float x, float y, float targetAngle) {
            GameObject lamp = Go(name, parent, x, y);
            VectorArt(Go("Beam", lamp.transform, 0, 2.5f), Svg("Start_LampBeam", 1.5f, 5f), "Default", 5);
            Add<StartSceneRotatingLamp>(lamp, ("targetAngle", targetAngle));
        }

        /// <summary>The mall's door: frames from closed through open back to closed, played once.</summary>
        private static StreetSVGAnimator BuildDoor(Transform parent) {
            GameObject door = Go("Door", parent, 0, -2.6f);
            SVGAsset[] frames = Enumerable.Range(0, DoorFrames).Select(i => Svg("Start_Door_" + i, 2.6f, 3.4f)).ToArray();
            VectorArt(door, frames[0], "Default", 20);
            return Add<StreetSVGAnimator>(door,
                ("frames", frames),
                ("useStandardFPS", false),
                ("fps", DoorFps),
                ("playOnAwake", false),
                ("wrapMode", DRATEREX.Town.Core.WrapMode.ONCE),
                ("rewind", false));
        }

        #endregion

        #region Animals

        /// <summary>A clip of a name and length whose events call the named methods on the animated object.</summary>
        private static AnimationClip Clip(string name, float length, UnityEngine.WrapMode wrapMode, params (float time, string function)[] events) {
            AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = wrapMode };
            foreach ((float time, string function) in events) clip.events.Add(new AnimationEvent { time = time, functionName = function });
            return clip;
        }

        private static Animation AddAnimation(GameObject go, AnimationClip defaultClip, params AnimationClip[] clips) =>
            Add<Animation>(go, ("m_Clip", defaultClip), ("m_Clips", clips.ToList()), ("m_PlayAutomatically", false));

        /// <summary>
        /// A start-scene animal: the animal's body (Kit.Rig) and its own clips, whose events set its pose.
        /// </summary>
        private static StartSceneAnimal BuildAnimal(Transform parent, string name, float x, float y, AnimalType type, AnimalCostumeType costume,
            int sortingOrder, params AnimationClip[] clips) {
            GameObject root = Go(name, parent, x, y);
            AnimalRig rig = Rig(root.transform, ArtLayer);

            StartSceneAnimalLimpManager limpManager = Add<StartSceneAnimalLimpManager>(root,
                ("head", rig.head.transform), ("body", rig.body.transform),
                ("handLeft", rig.leftArm.transform), ("handRight", rig.rightArm.transform),
                ("legLeft", rig.leftLeg.transform), ("legRight", rig.rightLeg.transform));

            StartSceneAnimalVisual visual = Add<StartSceneAnimalVisual>(root,
                ("animalType", type),
                ("costumeType", costume),
                ("faceType", AnimalFaceType.Normal),
                ("hairType", AnimalHairType.Default),
                ("head", rig.headArt), ("hairFront", rig.frontHair), ("hairBack", rig.backHair),
                ("body", rig.bodyArt), ("face", rig.face),
                ("handLeft", rig.leftArmArt), ("handRight", rig.rightArmArt),
                ("legLeft", rig.leftLegArt), ("legRight", rig.rightLegArt),
                ("clothBody", rig.bodyCloth),
                ("clothHandLeft", rig.leftArmCloth), ("clothHandRight", rig.rightArmCloth),
                ("clothLegLeft", rig.leftLegCloth), ("clothLegRight", rig.rightLegCloth),
                ("limpManager", limpManager));

            SortedRendererController sorted = Sorted(root, rig.Parts);

            Animation animation = AddAnimation(root, clips[0], clips);

            // The sorting settings: a layer by its index in the project's layers, and an order.
            Type settingsType = typeof(StartSceneAnimal).GetNestedType("AnimalSortingSettings", System.Reflection.BindingFlags.NonPublic);
            object settings = Activator.CreateInstance(settingsType);
            Set(settings, ("sortingLayerName", ArtLayer), ("sortingLayerValue", Array.IndexOf(SortingLayers, ArtLayer)), ("sortingOrder", sortingOrder));

            return Add<StartSceneAnimal>(root,
                ("visual", visual),
                ("limpManager", limpManager),
                ("sortedRendererController", sorted),
                ("animation", animation),
                ("sortingSettings", settings));
        }

        #endregion

        #region Play button, flash and logo

        /// <summary>
        /// The play button: its box is the tap area (none until the framework is ready, the whole
        /// screen while the intro can be skipped, the button once it shows), the button and its
        /// shadow scale in and pulse, and it plays its sound when pressed.
        /// </summary>
        private static StartSceneStartButton BuildPlayButton(Transform parent) {
            GameObject go = Go("PlayButton", parent, PlayButtonPosition.x, PlayButtonPosition.y);
            Box(go, PlayButtonSize.x, PlayButtonSize.y);
            Add<DPRaycastReceiver>(go);
            SoundPlayer sounds = Add<SoundPlayer>(go);
            Sounds.AddList(Go("Sounds", go.transform), new[] { "StartButton" }, 2);

            GameObject shadow = Go("Shadow", go.transform, 0.08f, -0.12f);
            VectorArt(shadow, Svg("Start_PlayButtonShadow", 2.6f, 2.6f), FrontLayer, 0);
            GameObject button = Go("Button", go.transform);
            VectorArt(button, Svg("Start_PlayButton", 2.6f, 2.6f), FrontLayer, 1);

            return Add<StartSceneStartButton>(go,
                ("normalButtonSize", PlayButtonSize),
                ("fullScreenSize", FullScreenSize),
                ("startButton", button.transform),
                ("shadow", shadow.transform),
                ("soundPlayer", sounds));
        }

        /// <summary>A white flash over the whole view, on the camera, off until a skip.</summary>
        private static StartSceneFlash BuildFlash(Transform camera) {
            GameObject go = Go("Flash", camera);
            go.transform.localPosition = new Vector3(0, 0, 10);
            GameObject art = Go("FlashArt", go.transform);
            SVGRenderer white = VectorArt(art, Svg("Start_Flash", 20f, 12f), FrontLayer, 100);
            white.enabled = false;
            return Add<StartSceneFlash>(go);
        }

        /// <summary>
        /// The logo: its art falls from over the view to its place at the top, in the device's
        /// language (English when there is no logo for it).
        /// </summary>
        private static StartSceneLogo BuildLogo(Transform parent) {
            GameObject go = Go("Logo", parent);
            Transform start = Go("LogoStartPoint", go.transform, 0, 8f).transform;
            Transform final = Go("LogoFinalPoint", go.transform, 0, 2.9f).transform;
            GameObject art = Go("LogoArt", go.transform, 0, 8f);
            SVGRenderer logoRenderer = VectorArt(art, null, FrontLayer, 10);

            List<StartSceneLogoLocalizator.StartSceneLogoData> logos = new List<StartSceneLogoLocalizator.StartSceneLogoData>();
            foreach (DPBaseLanguage language in Enum.GetValues(typeof(DPBaseLanguage))) {
                logos.Add(Set(new StartSceneLogoLocalizator.StartSceneLogoData(),
                    ("logoLanguage", language), ("logoSVG", Svg("Start_Logo_" + language, 7f, 3f))));
            }
            StartSceneLogoLocalizator localizator = Add<StartSceneLogoLocalizator>(go,
                ("logoRenderer", logoRenderer), ("logoDataLookUp", logos), ("logoLanguage", DPBaseLanguage.English));
            logoRenderer.vectorGraphics = logos[0].LogoSVG;
            // Off until the intro has played (or is skipped).
            art.SetActive(false);

            SoundPlayer sounds = Add<SoundPlayer>(Go("Sounds", go.transform));
            Sounds.AddList(sounds.gameObject, new[] { "Start_LogoFallDown" }, 1);

            return Add<StartSceneLogo>(go,
                ("logo", art.transform),
                ("logoStarPoint", start),
                ("logoFinalPoint", final),
                ("localizator", localizator),
                ("soundPlayer", sounds));
        }

        #endregion
    }
}
