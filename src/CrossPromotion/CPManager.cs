using System;
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Base;
using DRATEREX.Base.EventAggregator;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.Language;
using DRATEREX.CrossPromotion.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// This is the heart of our cross promotion
    /// It manages user profiles, json data, load modules and animated in and out the cross promotion
    /// Its a singleton instance
    /// </summary>
    public class CPManager : MonoBehaviour, IInitializable
    {
        //singleton instance
        public static CPManager instance;

        //our secondly scene camera from unity
        [SerializeField] private Camera cpCamera;

        //Our main scene
        private Scene cpMainScene;

        //our cp module list, which module has been loaded
        private List<CPModule> cpModulesList = new List<CPModule>();


        //flags 
        private bool isAllModuleLoaded;
        /// <summary>
        /// Set once the module language callback fires. Module loading starts only after that.
        /// </summary>
        private bool isModuleLanguageLoaded;
        /// <summary>
        /// Set after images load, or directly by a settings change.
        /// </summary>
        private bool canAnimatedIn;

        //counts
        private int modulesToLoadCount;
        /// <summary>
        /// This counts up alongside cpModulesList.Count. Completion is judged by the list count.
        /// </summary>
        private int modulesLoadedCount;
        
        //handler 
        private CPAnimationManager cpAnimationManager;
        /// <summary>
        /// Not assigned or read anywhere.
        /// </summary>
        private CPModule[] cpModuleFindList;
        
        //json data for all modules
        private string jsonData;
        public string JsonData
        {
            get { return jsonData; }
        }
        
        /// <summary>
        /// Current show or hide status of our cross promotion, shown by default
        /// </summary>
        private CrossPromotionStatus crossPromotionStatus = CrossPromotionStatus.Show;



        /// <summary>
        /// Is our module language initialized
        /// </summary>
        public static bool IsModuleLanguageLoaded()
        {
            // The static accessors dereference instance, so they are only valid after CPManager's
            // Awake.
            return instance.isModuleLanguageLoaded;
        }

        /// <summary>
        /// Can we animate in our module, for only puting this bool just in one boolean instead of in each module
        /// </summary>
        public static bool CanAnimatedIn()
        {
            // Both conditions must hold: the status is Show and canAnimatedIn is set.
            return instance.crossPromotionStatus == CrossPromotionStatus.Show && instance.canAnimatedIn;
        }

        /// <summary>
        /// Get our cp main scene
        /// </summary>
        public static Scene GetCPMainScene()
        {
            return instance.cpMainScene;
        }

        /// <summary>
        /// Are all modules loaded
        /// </summary>
        public static bool IsAllModuleLoaded()
        {
            return instance.isAllModuleLoaded;
        }

        /// <summary>
        /// Get our cp camera for modules
        /// </summary>
        public static Camera GetCPCamera()
        {
            return instance.cpCamera;
        }

        /// <summary>
        /// Get the animation manager
        /// </summary>
        /// <returns></returns>
        public static CPAnimationManager CPAnimationManager()
        {
            // This returns null before Awake. CPController checks instance before calling.
            if (instance == null) return null;

            if (instance.cpAnimationManager == null)
            {
                instance.cpAnimationManager = instance.GetComponent<CPAnimationManager>();
            }

            return instance.cpAnimationManager;
        }

        /// <summary>
        /// Registers the modules from our cp manager
        /// </summary>
        public void RegisterModules()
        {
            //for each module
            foreach (CPModule module in cpModulesList)
            {
                //check if he has a animation module
                if (module.GetComponent<CPAnimationModule>() != null)
                {
                    //add it to our managed animation modules
                    cpAnimationManager.AnimationModules.Add(module.GetComponent<CPAnimationModule>());
                }
            }
        }

        //Unity Awake
        void Awake()
        {
            //singleton
            instance = this;

            // The scene this manager came with, which is loaded additively and not made active.
            cpMainScene = gameObject.scene;
            //initially a module key is called for the language manager
            Initialize();
            
            //needed for live changes from webbridge or custom dialog
            DPGameSettingsController.OnSettingsDataChangedWithType += OnSettingsDataChanged;
        }

        /// <summary>
        /// A settings change sets canAnimatedIn directly, without waiting for images.
        /// ShowHideCrossPromotion also stops any pending WaitWithDataForModulesToLoad.
        /// </summary>
        private void OnSettingsDataChanged(DPGameSettingsModuleType gameSettingsModuleType)
        {
            if (DPGameSettingsController.ShouldShowCrossPromotion())
            {
                canAnimatedIn = true;
                ShowHideCrossPromotion(CrossPromotionStatus.Show);
            }
            else if (!DPGameSettingsController.ShouldShowCrossPromotion())
            {
                canAnimatedIn = false;
                ShowHideCrossPromotion(CrossPromotionStatus.Hide);
            }
        }

        /// <summary>
        /// Initialize it
        /// </summary>
        public void Initialize()
        {
            //load module language
            DPBaseLanguageManager.Instance.LoadModuleLanguage("DPCrosspromotion",
                OnLoadModuleLanguageComplete);


            //just hard coded for manually client testing
            DPBase.Instance.RuntimeCoreData.crossPromotionInformationData.version = CPModuleVersion.moduleVersion;
            // These fixed values are reported regardless of the backend.
            DPBase.Instance.RuntimeCoreData.crossPromotionInformationData.apiVersion = CPModuleVersion.apiVersion;
            
            // This must be assigned before RegisterModules adds to its list.
            cpAnimationManager = GetComponent<CPAnimationManager>();
            
            // Data can arrive before any module exists. It is also stored in CPBackendData so
            // InitializeModules can parse it again later.
            DPBaseEventAggregator.GetEvent<OnCPReceiveDataEvent>().Subscribe(OnCPReceiveData);
        }


        private void OnCPReceiveData(object args)
        {
            // OnParseDataFinished is not subscribed yet if modules are still loading. The second
            // parse in InitializeModules then triggers the data pass.
            CPDataManager.Instance.Initialize(args.ToString());
            jsonData = args.ToString();
            CPBackendData.CpJsonData = jsonData;
        }

        /// <summary>
        /// Initialize all modules
        /// </summary>
        private void InitializeModules()
        {
            // Modules are initialized before any backend data is applied to them.
            foreach (CPModule cpModule in cpModulesList)
            {
                cpModule.Initialize();
            }

            //Listen to the event if the data from backend is all loaded
            CPDataManager.Instance.OnParseDataFinished +=
                OnParseDataFinished;
            //Show the modules if we get data before the modules are loaded
            CPDataManager.Instance.Initialize(CPBackendData.CpJsonData);
            
            //register modules as well
            RegisterModules();
            
            // Set after registration, so CheckIfAnimationCanBePlayed never runs with an empty
            // animation list.
            isAllModuleLoaded = true;

            //Module cp inialized is done
            DPBaseEventAggregator.GetEvent<OnModuleInitializedEvent>().Publish("DPCrosspromotion");
        }

        /// <summary>
        /// Our module language is done, now load our modules
        /// </summary>
        private void OnLoadModuleLanguageComplete()
        {
            isModuleLanguageLoaded = true;
            // Modules load only after the language, so they can localize in Initialize.
            LoadModules();
        }

        /// <summary>
        /// Our backend data is loaded
        /// </summary>
        /// <param name="isParseDataFinished"></param>
        private void OnParseDataFinished(bool isParseDataFinished)
        {
            if (isParseDataFinished)
            {
                StartCoroutine(WaitWithDataForModulesToLoad());
            }
        }

        /// <summary>
        /// Waiting with the data for our module, after we have loaded it 
        /// </summary>
        /// <returns></returns>
        private IEnumerator WaitWithDataForModulesToLoad()
        {
            while (!isAllModuleLoaded && !isModuleLanguageLoaded)
            {
                yield return null;
            }

            foreach (CPModule item in cpModulesList)
            {
                item.CheckIfModuleCanBeShow();

                // Only modules that pass their own check receive backend data.
                if (item.canBeShow)
                {
                    item.InitializeBackendDataToUI();
                }
            }

            //wait for images until we animate in
            while (!CPDataManager.ImagesHasBeenLoaded)
            {
                yield return null;
            }

            // Animating in is allowed only after every image has loaded.
            canAnimatedIn = true;
            
            yield return null;
        }

        /// <summary>
        /// Event that a module is loaded
        /// </summary>
        /// <param name="module"></param>
        public void OnModuleLoaded(CPModule module)
        {
            cpModulesList.Add(module);
            modulesLoadedCount++;
            // modulesToLoadCount is raised synchronously in LoadModules before any module scene
            // runs Awake. For example, the normal mode waits for 4 modules and the lowis mode for
            // 2.
            if (cpModulesList.Count == modulesToLoadCount)
            {
                InitializeModules();
            }
        }


        /// <summary>
        /// Load new scene and count the module
        /// </summary>
        /// <param name="cpModuleType"></param>
        private void LoadModule(CPModuleType cpModuleType)
        {
            modulesToLoadCount++;
            // The scene name is the enum member name, for example "CpSettings" with a lowercase p.
            SceneManager.LoadSceneAsync(cpModuleType.ToString(), LoadSceneMode.Additive);
        }

        /// <summary>
        /// Load our modules which we want to load
        /// </summary>
        private void LoadModules()
        {
            LoadModule(CPModuleType.CPAboutUs);
            
            LoadModule(CPModuleType.CpSettings);

            //if its not lowis, or lowis call 
            if (DPBase.Instance.RuntimeCoreData.crossPromotionInformationData.OverlayMode !=
                DPInformationDataMessage.OverlayModeTypes.IsLowisModule)
            {
                // In the lowis overlay only about-us and settings are loaded.
                LoadModule(CPModuleType.CPPromo);
                LoadModule(CPModuleType.CPNews);

            }
        }

        //Hide it, cross promotion uses canvas group instead of animation to prevent randomly not working animations while buying
        public void ShowHideCrossPromotion(CrossPromotionStatus crossPromotionStatus)
        {
            // This stops only coroutines on this component, such as a pending
            // WaitWithDataForModulesToLoad.
            StopAllCoroutines();
            switch (crossPromotionStatus)
            {
                case CrossPromotionStatus.Hide:
                    this.crossPromotionStatus = CrossPromotionStatus.Hide;
                    cpAnimationManager.ForceCheckIfAnimationCanBePlayed(CPAnimations.Hide);
                    break;
                case CrossPromotionStatus.Show:
                    this.crossPromotionStatus = CrossPromotionStatus.Show;
                    cpAnimationManager.ForceCheckIfAnimationCanBePlayed(CPAnimations.Show);
                    break;
            }
        }

        //Unity OnDestroy
        private void OnDestroy()
        {
            // This is reset so a later cross promotion is not blocked by this destroyed one.
            CPLoader.SetIsModuleOnScreen = false;
            // This stops the last animation task CPController started.
            CPController.Disposal();
            cpModulesList.Clear();
            // The guard avoids touching the data manager when it is not present.
            if (CPDataManager.IsPresent)
            {
                CPDataManager.Instance.OnParseDataFinished -= OnParseDataFinished;
            }
            
            // The event is static, so without this it would keep calling a destroyed instance.
            DPGameSettingsController.OnSettingsDataChangedWithType -= OnSettingsDataChanged;
        }
    }
}
