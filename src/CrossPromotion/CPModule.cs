using DRATEREX.Base;
using DRATEREX.CrossPromotion.Data;
using DRATEREX.Helper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// The enum of our modules
    /// </summary>
    public enum CPModuleType
    {
        /// <summary>
        /// Each member name is also the scene name loaded by CPManager.LoadModule.
        /// </summary>
        CPNews,
        CPPromo,
        CpSettings,
        CPAboutUs,
    }



    /// <summary>
    /// Base class for all module, just define the module type
    /// </summary>
    [RequireComponent(typeof(CPModuleOrientationSelector))]
    public abstract class CPModule : MonoBehaviour, IInitializable
    {
        //Getter for module type
        public CPModuleType ModuleType { get; private set; }
        /// <summary>
        /// Guards against opening twice. OnCloseModule clears it.
        /// </summary>
        private bool isOpen;
        public bool IsOpen
        {
            get { return isOpen; }
        }
        CPModuleOrientationSelector cpModuleOrientationSelector;
        [HideInInspector] public Canvas canvas;
        [HideInInspector] public bool canBeShow;
        /// <summary>
        /// Initialize the module language and backend data to UI
        /// </summary>
        public abstract void Initialize();
        /// <summary>
        /// Called by CPManager only for modules whose canBeShow is true after
        /// CheckIfModuleCanBeShow.
        /// </summary>
        public abstract void InitializeBackendDataToUI();

        void Awake()
        {
            // CPManager.instance must already exist. Module scenes are loaded by CPManager itself,
            // after its Awake.
            CPManager.instance.OnModuleLoaded(this);
        }

        /// <summary>
        /// Initialize the orientation for the right scene
        /// </summary>
        protected void InitializeModuleOrientation()
        {
            cpModuleOrientationSelector = GetComponent<CPModuleOrientationSelector>();
            cpModuleOrientationSelector.Initialize();
        }

        /// <summary>
        /// Just register the camera to canvas, because we want to render our cp on a different Camera than the game
        /// </summary>
        protected void RegisterCameraToCanvas()
        {
            // canvas must be assigned before this is called.
            canvas.worldCamera = CPManager.GetCPCamera();
        }

        /// <summary>
        /// This check if the module is allowed to show, but this method is called from each class with their checking stuff
        /// </summary>
        public virtual void CheckIfModuleCanBeShow()
        {
            
        }

        /// <summary>
        /// If the module can be show, but the module is override 
        /// </summary>
        public virtual void OnOpenModule()
        {
            // Nothing happens when CPHelper.SingleInputCheck returns false.
            if (!CPHelper.SingleInputCheck()) return;

            // A second open while already open changes nothing.
            if (isOpen) return;

            //sets the cp camera higher
            CPManager.GetCPCamera().depth = 95;

            isOpen = true;
        }

        /// <summary>
        /// If the module can be show, but the module is override 
        /// </summary>
        public virtual void OnCloseModule()
        {
            isOpen = false;
            //sets the cp camera lower 
            CPManager.GetCPCamera().depth = 90;
        }
    }
}
