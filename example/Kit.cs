// The host's way of making scene objects and assets, as a scene or prefab file would hold them:
// objects with components, fields set as the inspector would set them, blank art.
using System;
using System.Linq;
using System.Reflection;
using DPCommon;
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace Example {
    public static class Kit {
        /// <summary>The project's sorting layers, back to front.</summary>
        public static readonly string[] SortingLayers = {
            "Default", "Range_00", "Range_01", "Range_02", "Range_03", "Range_04", "Dock", "FrontPlan"
        };

        public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0) {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>Adds a component and sets its fields by name, as a scene file holds them.</summary>
        public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component {
            T component = go.GetComponent<T>() ?? go.AddComponent<T>();
            Set(component, fields);
            return component;
        }

        public static T Set<T>(T target, params (string field, object value)[] fields) {
            foreach ((string field, object value) in fields) {
                FieldInfo info = null;
                for (Type type = target.GetType(); type != null && info == null; type = type.BaseType) {
                    info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                }
                if (info == null) throw new ArgumentException(target.GetType().Name + " has no field " + field);
                info.SetValue(target, value);
            }
            return target;
        }

        /// <summary>Missing art: a blank sprite of the given size in world units.</summary>
        public static Sprite Blank(float width, float height) =>
            Sprite.Create(new Texture2D(Math.Max(1, (int)(width * 100)), Math.Max(1, (int)(height * 100))),
                new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f));

        /// <summary>Missing vector art: a blank asset of the given size.</summary>
        public static SVGAsset Svg(string name, float width, float height) {
            SVGAsset asset = ScriptableObject.CreateInstance<SVGAsset>();
            asset.name = name;
            asset.bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0));
            return asset;
        }

        public static SpriteRenderer Art(GameObject go, float width, float height, string layer = "Default", int order = 0) {
            SpriteRenderer art = Add<SpriteRenderer>(go);
            art.sprite = Blank(width, height);
            art.sortingLayerName = layer;
            art.sortingOrder = order;
            return art;
        }

        public static SVGRenderer VectorArt(GameObject go, SVGAsset asset, string layer = "Default", int order = 0) {
            SVGRenderer art = Add<SVGRenderer>(go);
            art.vectorGraphics = asset;
            art.sortingLayerID = SortingLayer.NameToID(layer);
            art.sortingOrder = order;
            return art;
        }

        /// <summary>A sorted renderer controller over the renderers of the object's art.</summary>
        public static SortedRendererController Sorted(GameObject go, params Renderer[] renderers) {
            foreach (Renderer renderer in renderers) Add<SortedRendererData>(renderer.gameObject).BaseSortingOrder = renderer.sortingOrder;
            return Add<SortedRendererController>(go, ("renderers", new System.Collections.Generic.List<Renderer>(renderers)));
        }

        public static BoxCollider2D Box(GameObject go, float width, float height, float offsetY = 0) {
            BoxCollider2D box = Add<BoxCollider2D>(go);
            box.size = new Vector2(width, height);
            box.offset = new Vector2(0, offsetY);
            return box;
        }

        /// <summary>
        /// An animal's body: the joints under its root (limbs hang down, 270 degrees) and its parts,
        /// whose pictures come from the animal parts manager, on one sorting layer.
        /// </summary>
        public sealed class AnimalRig {
            public GameObject body, torso, head, leftArm, rightArm, leftLeg, rightLeg;
            public SVGRenderer backHair, leftLegArt, rightLegArt, leftLegCloth, rightLegCloth, bodyArt, bodyCloth,
                leftArmArt, rightArmArt, leftArmCloth, rightArmCloth, headArt, face, frontHair;

            /// <summary>The parts back to front: back hair, legs and their clothes, body and its clothes, arms and their clothes, head, face, front hair.</summary>
            public Renderer[] Parts => new[] {
                backHair, leftLegArt, rightLegArt, leftLegCloth, rightLegCloth, bodyArt, bodyCloth,
                leftArmArt, rightArmArt, leftArmCloth, rightArmCloth, headArt, face, frontHair
            }.Select(part => (Renderer)part.meshRenderer).ToArray();
        }

        public static AnimalRig Rig(Transform root, string layer) {
            AnimalRig rig = new AnimalRig();
            rig.body = Go("Body", root);
            rig.torso = Go("Torso", rig.body.transform, 0, 1.3f);
            rig.head = Go("Head", rig.body.transform, 0, 2.95f);
            // Arms trail out sideways, never over the head; legs stay under the body.
            rig.leftArm = Go("LeftArm", rig.torso.transform, -0.55f, 0.5f);
            rig.rightArm = Go("RightArm", rig.torso.transform, 0.55f, 0.5f);
            rig.leftLeg = Go("LeftLeg", rig.torso.transform, -0.3f, -0.6f);
            rig.rightLeg = Go("RightLeg", rig.torso.transform, 0.3f, -0.6f);
            foreach (GameObject limb in new[] { rig.leftArm, rig.rightArm, rig.leftLeg, rig.rightLeg }) limb.transform.localEulerAngles = new Vector3(0, 0, 270);

            SVGRenderer Part(GameObject parent, string name, int order, float y = 0) => VectorArt(Go(name, parent.transform, 0, y), null, layer, order);
            rig.backHair = Part(rig.head, "BackHair", 0);
            rig.leftLegArt = Part(rig.leftLeg, "LeftLegArt", 1);
            rig.rightLegArt = Part(rig.rightLeg, "RightLegArt", 1);
            rig.leftLegCloth = Part(rig.leftLeg, "LeftLegCloth", 2);
            rig.rightLegCloth = Part(rig.rightLeg, "RightLegCloth", 2);
            rig.bodyArt = Part(rig.torso, "BodyArt", 3);
            rig.bodyCloth = Part(rig.torso, "BodyCloth", 4);
            rig.leftArmArt = Part(rig.leftArm, "LeftArmArt", 5);
            rig.rightArmArt = Part(rig.rightArm, "RightArmArt", 5);
            rig.leftArmCloth = Part(rig.leftArm, "LeftArmCloth", 6);
            rig.rightArmCloth = Part(rig.rightArm, "RightArmCloth", 6);
            rig.headArt = Part(rig.head, "HeadArt", 7);
            rig.face = Part(rig.head, "Face", 8, -0.1f);
            rig.frontHair = Part(rig.head, "FrontHair", 9);
            return rig;
        }

        /// <summary>A finger on the screen for one frame.</summary>
        public static Touch Finger(Vector2 screen, TouchPhase phase, int id = 0) =>
            new Touch { fingerId = id, position = screen, phase = phase };

        public static Vector2 ToScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

        /// <summary>Where a world point shows on the screen, through the front camera that sees it (a UI layer's camera, or the main one).</summary>
        public static Vector2 SeenOnScreen(Vector3 world) {
            Camera seenBy = Camera.allCameras.LastOrDefault(c => {
                Vector3 v = c.WorldToViewportPoint(world);
                return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
            }) ?? Camera.main;
            return seenBy.WorldToScreenPoint(world);
        }
    }
}
