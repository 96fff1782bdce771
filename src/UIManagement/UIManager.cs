using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Common.UI.LayoutData;

namespace UIManagement 
{
	/// <summary>
	/// Manager for the generic UI related stuff that needs to be managed throughout the app. 
	/// </summary>
	public partial class UIManager : Common.ObjectManager.ObjectWithDispatcher
	{		
#region Variables
		
		/// <summary>
		/// The flag is static, so all instances share it. Shutdown2 clears it.
		/// </summary>
		private static bool _uiLoaded = false;
		private UI_LAYOUT			_uiLayout;
		private GameObject 			_uiRoot;							//Contains the UI Root
		private GameObject 			_uiDialogRoot;						//This is the root of each dialog goes
		private GameObject 			_uiDialogRootUnscaled;				//This is the root for all unscaled dialogs
		private GameObject 			_uiGameRoot;
		private GameObject 			_uiGameRootSecondary;
		private GameObject 			_uiPositionsRoot;
		private Common.UI.Elements.UIPositions 	_uiPositions;			//A Helper component that can translate position enums to concrete transforms
		private GameObject          _uiLoader;							//the "please wait" loader
		private Common.UI.Elements.QuantitiesView _quantitiesView;
		private MaintenanceOverlay _maintenanceOverlay;
		
		private static GameObject _damageDisplaysPool;					//this is the pool of the prefab that will be instantiate to display damage in the game UI

		private DialogCache						m_dialogCache;
		
		private Camera _currentActiveCamera;		//holds the camera that was active before we activated ours for dialogs
		private bool 					_frozenSize = false;			//Do we freeze the screen size?

		private UIPanel					bottomPanel;
		
		private Game.UI.LQActionButtonsController _lqActionsController;
		
		//fonts
		private Common.UI.LayoutData.LayoutFontListRoot				layoutConfigFonts;
		//atlases
		private Common.UI.LayoutData.LayoutAtlasListRoot			layoutConfigAtlases;
		private Camera _uiCamera;
		private UICamera				_cams;							//We need to get this from the UICamera component, so that we can deactivate inputs
		private LayerMask				_layers;						//the original event receiver mask of the UI camera
		
		private bool					_wasMaintenanceAlreadyRequested = false;
		
		private float					screenResWidth = 0f;
		private float					screenResHeight = 0f;
		private float					deviceDPI = 0f;
		private int						deviceType = 0;
		private bool					deviceFasterThaniPad2 = false;
		
		private float					resourceScalar;
		
		private List<string> atlasNames = new List<string>(new string[]
		                                                   {
			Helpers.StringTable.GetString2(48614),
			Helpers.StringTable.GetString2(48633),
			Helpers.StringTable.GetString2(48652),
			Helpers.StringTable.GetString2(48673)
		});

		private List<string> fontNames = new List<string>(new string[]
		                                                  {
			Helpers.StringTable.GetString2(48694),
			Helpers.StringTable.GetString2(48707),
			Helpers.StringTable.GetString2(48720),
			Helpers.StringTable.GetString2(48733),
			Helpers.StringTable.GetString2(48756),
			Helpers.StringTable.GetString2(48779),
			Helpers.StringTable.GetString2(48804),
			Helpers.StringTable.GetString2(48829),
			Helpers.StringTable.GetString2(48854),
			Helpers.StringTable.GetString2(48893)
		});

		private List<UIAtlas> overridenAtlases = new List<UIAtlas>();
		private List<UIFont> overridenFonts = new List<UIFont>();

		private Dictionary<DIALOG_TYPE,GameObject> dialogs  =  new Dictionary<DIALOG_TYPE,GameObject>(); 
		private Dictionary<DIALOG_TYPE,Common.UI.Manager.UIDialogConfigRef> dialogConfigs = new Dictionary<DIALOG_TYPE, Common.UI.Manager.UIDialogConfigRef>();

		private Dictionary<HUD_LAYERS,List<GameObject>> uiHUDLayers = new Dictionary<HUD_LAYERS, List<GameObject>>();
		
		/// <summary>
		/// Holds dialogs whose config sets addToHistory, in opening order. Back steps go from the
		/// last entry.
		/// </summary>
		private List<DIALOG_TYPE> _hierarchyHistory = new List<DIALOG_TYPE>();  //for storing back history
		
		/// <summary>
		/// a fast, separate list of active dialogs in the fashion that "last" means "on top". Used to determine which dialog is active, by default last dialog.
		/// </summary>
		private List<DIALOG_TYPE> _hierarchyStack = new List<DIALOG_TYPE>(); 
		
		private UIDialogListener _listener = new UIDialogListener();
		
		private static string	 HUD_PREFAB_FOLDER = "UI/HUD/";
		private static string 	 UI_PANELS_ATLASE_FOLDER = "UIPanels/";
		#endregion
		
		#region Getters and Setters
				
		/// <summary>
		/// Whether the UI is loaded or not
		/// </summary>
		public bool LoadedUIRoot
		{
			get{return _uiLoaded;}
		}

		/// <summary>
		/// Gets the UI Layout
		/// </summary>
		public UI_LAYOUT UILayout
		{
			get{return _uiLayout;}
		}

		/// <summary>
		/// Gets the UI Root GameObject
		/// </summary>
		public GameObject currentUIRoot
		{
			get{return _uiRoot;}
		}

		/// <summary>
		/// Gets the UI Dialog Root GameObject
		/// </summary>
		public GameObject DialogRoot
		{
			get{return _uiDialogRoot;}
		}

		/// <summary>
		/// Gets the root GameObject of the unscaled dialogs
		/// </summary>
		public GameObject UnscaledRoot
		{
			get{return _uiDialogRootUnscaled;}
		}
		
		/// <summary>
		/// Gets the quantities view
		/// </summary>
		public Common.UI.Elements.QuantitiesView Quantities
		{
			get{return _quantitiesView;}
		}

		/// <summary>
		/// Gets the Damage Display loaded onto the scene
		/// </summary>
		public static GameObject DamageDisplaysPool
		{
			get
			{
				if(_damageDisplaysPool==null)
				{
					_damageDisplaysPool=Common.Util.ResourceUtil.Load<GameObject>(UIPrefabPaths.GetPrefabPath(UI_PREFAB_TYPE.DAMAGE_DISPLAY), false);
					// The pool is loaded once and shared by all instances. The first access
					// prewarms one pooled copy.
					_damageDisplaysPool.CreatePool(1);
				}
				return _damageDisplaysPool;
			}
		}

		
		/// <summary>
		/// Used to dispolay the damage displays on screen
		/// </summary>
		public IEnumerator WarmupDamageDisplays()
		{
			// This runs only if the pool is not loaded yet, so it does nothing once
			// DamageDisplaysPool has been read.
			if(_damageDisplaysPool==null)
			{
				_damageDisplaysPool=Common.Util.ResourceUtil.Load<GameObject>(UIPrefabPaths.GetPrefabPath(UI_PREFAB_TYPE.DAMAGE_DISPLAY), false);
				_damageDisplaysPool.CreatePool(5);
			
				// One display and one label are placed at the warmup position and kept until the
				// end of the frame, then destroyed.
				Vector3 pos = Common.Util.WarmupUtil.GetWarmupPosition();
				GameObject tmp1 = GameObject.Instantiate(_damageDisplaysPool) as GameObject;
				tmp1.transform.position = pos;
				
				GameObject tmp2 = GameObject.Instantiate(Common.Util.ResourceUtil.Load<GameObject>(UIPrefabPaths.GetPrefabPath(UI_PREFAB_TYPE.DAMAGE_DISPLAY_LABEL), false)) as GameObject;
				tmp2.transform.position = pos;
				
				yield return new WaitForEndOfFrame();
				
				GameObject.Destroy(tmp1);
				GameObject.Destroy(tmp2);
			}
		}
		
		public Game.UI.LQActionButtonsController ActionButtons
		{
			get{return _lqActionsController;}
		}
#endregion

#region Initialization

		/// <summary>
		/// Creates the basic layout of the entire UI.
		/// </summary>
		public void Initialize(bool add_loader=false)
		{
			// A second call only logs a warning and builds the root again.
			if(_uiLoaded)
				Common.Util.Logger.LogWarning(Helpers.StringTable.GetString2(47346), Common.Util.LoggerCategory.UI);
			
			//We make a root including a camera and a UIRoot, so that we can have a scalable user interface
			CreateRoot(add_loader);
			Bootstrap();
		}

		public void Bootstrap()
		{
			Common.Util.Logger.Log(Helpers.StringTable.GetString2(47467), Common.Util.LoggerCategory.UI);
			// This must run before LoadFonts, because it sets _uiLayout and IsBiggerTablet, which
			// choose the atlas and font variants.
			StoreDeviceInformation();
			LoadFonts();
			// This runs last so listeners of the change events find the chosen layout and
			// LoadedUIRoot set to true.
			NotifyUILoaded();
		}

		private void NotifyUILoaded()
		{
			_uiLoaded = true;
			Dispatcher.Dispatch(new Common.EventManagement.UIChangeEvent(_uiLayout));
			Dispatcher.Dispatch(new Common.EventManagement.UIDidChangeEvent());
		}
		
		private void LoadLayoutConfigurations()
		{
			//load font config
			layoutConfigFonts = LoadJSONFileConfig<LayoutFontListRoot>("MainFontTable");
			//load atlas config
			layoutConfigAtlases = LoadJSONFileConfig<LayoutAtlasListRoot>("MainAtlasTable");
		}
		
		private T LoadJSONFileConfig<T>(string name) where T : ILayoutDefinitions
		{
			// The path is the HUD folder plus the name, for example "UI/HUD/MainFontTable".
			// Initialize runs on the result before any lookup.
			TextAsset tmp_asset = Common.Util.ResourceUtil.Load<TextAsset>(string.Format("{0}{1}",UIManager.HUD_PREFAB_FOLDER,name), false);
			T layoutFontList = JsonConvert.DeserializeObject<T>(tmp_asset.text);
			layoutFontList.InitLayouts();
			return layoutFontList;
		}
		
		/// <summary>
		/// Builds the UI root: reads the atlas and font tables, loads the root prefab with its
		/// dialog roots, gives every HUD layer its list and starts following the dialog events.
		/// </summary>
		private void CreateRoot(bool withLoader)
		{
			LoadLayoutConfigurations();
			LoadRootPrefab(withLoader);
			foreach(HUD_LAYERS layer in System.Enum.GetValues(typeof(HUD_LAYERS)))
			{
				if(!uiHUDLayers.ContainsKey(layer))
					uiHUDLayers[layer] = new List<GameObject>();
			}
			_listener.Initialize(this);
		}
		
		private void LoadRootPrefab(bool withLoader)
		{
			// The non-persistent dialogs of an earlier root are closed before the new root is
			// loaded.
			if(_uiRoot != null)
				CloseAllDialogs(false);
			
			string prefabName = withLoader ? Helpers.StringTable.GetString2(47564) : Helpers.StringTable.GetString2(47617);
			_uiRoot = GameObject.Instantiate(Common.Util.ResourceUtil.Load<GameObject>(UIDialogPaths.BasePath + prefabName, false)) as GameObject;
			m_dialogCache = _uiRoot.AddComponent<DialogCache>();
			// Children are looked up by name. If a child is missing, FindChild returns null and
			// the .gameObject access throws.
			_uiDialogRoot = _uiRoot.transform.FindChild(Helpers.StringTable.GetString2(47646)).gameObject;
			bottomPanel = DialogRoot.transform.FindChild(Helpers.StringTable.GetString2(47671)).GetComponent<UIPanel>();
			_uiDialogRootUnscaled = _uiRoot.transform.FindChild(Helpers.StringTable.GetString2(47698)).gameObject;
			_uiGameRoot = _uiDialogRoot.transform.FindChild(Helpers.StringTable.GetString2(47727)).gameObject;
			_uiPositionsRoot = _uiDialogRoot.transform.FindChild(Helpers.StringTable.GetString2(47744)).gameObject;
			_uiGameRootSecondary = _uiDialogRoot.transform.FindChild(Helpers.StringTable.GetString2(47767)).gameObject;
			_uiLoader = _uiDialogRoot.transform.FindChild(Helpers.StringTable.GetString2(21509)).gameObject;
			_uiPositions = _uiPositionsRoot.GetComponent<Common.UI.Elements.UIPositions>();
			_cams = _uiRoot.GetComponentInChildren<UICamera>();
			// The original mask is kept so ResetEventReceiverMask can restore it after
			// SetEventReceiverMask.
			_layers = _cams.eventReceiverMask;
			_quantitiesView = _uiDialogRootUnscaled.transform.FindChild(Helpers.StringTable.GetString2(47792)).GetComponent<Common.UI.Elements.QuantitiesView>();
			_quantitiesView.InitConfig(this);
			// Passing true includes inactive objects, so the overlay is found even when it starts
			// hidden. The call throws if there is none.
			_maintenanceOverlay = _uiRoot.GetComponentsInChildren<MaintenanceOverlay>(true)[0];
		}
		
		public void RefreshLayout() 
		{
			// This is skipped while the size is frozen through SetLayoutFrozen.
			if (!_frozenSize) 
			{
				List<UIPanel> tmp_panels  = new List<UIPanel>();
				
				foreach (UIPanel p in UIPanel.list) 
				{
					// Panels with static widgets skip widget updates. The flag is cleared for the
					// refresh and the anchor update, then restored.
					if (p.widgetsAreStatic) 
					{
						p.widgetsAreStatic = false;
						tmp_panels.Add(p);
					}
					p.Refresh();
				}
				UIRoot.Broadcast("UpdateAnchors");
				foreach(UIPanel p in tmp_panels)
					p.widgetsAreStatic = true;
				
				// Turning the root off and on runs OnDisable and OnEnable on every child, so
				// components that lay out in OnEnable do it again.
				_uiRoot.SetActive(false);
				_uiRoot.SetActive(true);
				
				_quantitiesView.UpdateLayout();
			}	
			
			//side menu panel requires a little depth correction
			if(IsDialogOpen(DIALOG_TYPE.SIDE_MENU_DIALOG)){
				// While paused, the open side menu is hidden and shown again to reorder panel
				// depths. This also dispatches a Hidden and a Shown event.
				if(Time.timeScale == 0f){ //if time scale is 0 that means game is paused
					if(GetDialog(DIALOG_TYPE.SIDE_MENU_DIALOG).activeSelf) {//panel is open
						//re-arrange panel depths
						SetDialogActive(DIALOG_TYPE.SIDE_MENU_DIALOG, false);
						SetDialogActive(DIALOG_TYPE.SIDE_MENU_DIALOG, true);
					}
				}
			}
		}
				
		/// <summary>
		/// this function can be used to show or hide the HUD and the quantity view
		/// </summary>
		/// <param name="state"></param>
		public void SetHudVisible(bool state)
		{
			// This hides both dialog roots, so every dialog under them goes along with the HUD and
			// the quantities view.
			_uiDialogRoot.SetActive(state);
			_uiDialogRootUnscaled.SetActive(state);
		}
		
		public GameObject GetHudSlotOne(){return _uiGameRoot;}
		public GameObject GetHudSecondary(){return _uiGameRootSecondary;}
		/// <summary>The secondary HUD root's widget, whose right anchor the right-hand HUD lines up with.</summary>
		public UIWidget RightHUDLayer { get { return _uiGameRootSecondary.GetComponent<UIWidget>(); } }
		
		/// <summary>
		/// A layer with no entry in uiHUDLayers is only logged, and the object is not tracked. The
		/// list allows duplicates.
		/// </summary>
		public void RegisterHudObject(GameObject gameObj, HUD_LAYERS layer)
		{
			if(uiHUDLayers.ContainsKey(layer))
				uiHUDLayers[layer].Add(gameObj);
			else
				Common.Util.Logger.LogWarning(layer + Helpers.StringTable.GetString2(47821), Common.Util.LoggerCategory.UI);
		}
		
		public GameObject CreateHudObject(GameObject gameObj, HUD_LAYERS layer)
		{
			// The object is parented under slot one of the hub's manager, which may not be this
			// instance.
			GameObject tmp_hud = NGUITools.AddChild(Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetHudSlotOne(), gameObj);
			RegisterHudObject(tmp_hud, layer);
			return tmp_hud;
		}
		
		public void UnregisterHudObject(GameObject gameObj, HUD_LAYERS layer)
		{
			// List.Remove drops only the first occurrence of a duplicate.
			if(uiHUDLayers.ContainsKey(layer))
				uiHUDLayers[layer].Remove(gameObj);
			else
				Common.Util.Logger.LogWarning(layer + Helpers.StringTable.GetString2(47821), Common.Util.LoggerCategory.UI);
		}
		
		public void DestroyHudObject(GameObject gameObj, HUD_LAYERS layer)
		{
			// The object is unregistered first so the layer list never keeps a destroyed object.
			UnregisterHudObject(gameObj,layer);
			NGUITools.Destroy(gameObj);
		}
		
		public void SetHudLayerActive(HUD_LAYERS layer, bool state)
		{
			if(!uiHUDLayers.ContainsKey(layer))
				return;
			foreach(GameObject go in uiHUDLayers[layer])
				go.SetActive(state);
		}
		
		public GameObject GetPositionsObject(){return _uiPositionsRoot;}
		public void RegisterPosition(Common.UI.Elements.UIPositions.Positions pos, Transform trans){_uiPositions.RegisterPosition(pos,trans);}
		public Transform GetPosition(Common.UI.Elements.UIPositions.Positions pos){return _uiPositions.GetPosition(pos);}
		
#endregion

		
		/// <summary>
		/// At the very beginning we need to check what atlases and fonts are required by the layout and load them into the shared storage for further application to dialogs
		/// </summary>
		private void LoadFonts()
		{
			// Each base atlas from UIPanels/ is pointed at the variant for the current layout: 2x
			// on bigger tablets, 1x otherwise. Widgets that use the base atlas draw with the
			// replacement.
			foreach(string name in atlasNames)
			{
				UIAtlas hudAtlas = Common.Util.ResourceUtil.Load<UIAtlas>(UI_PANELS_ATLASE_FOLDER + name, false);
				LayoutDefinition hudAtlasDef = LayoutAtlasFactory.CreateLayoutAtlas(name, _uiLayout);
				string hudPath =  Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.IsBiggerTablet ? hudAtlasDef.path2x : hudAtlasDef.path1x;
				UIAtlas replacement = Common.Util.ResourceUtil.Load<UIAtlas>(hudPath, false);
				hudAtlas.replacement = replacement;
				overridenAtlases.Add(hudAtlas);
			}
			
			foreach(string name in fontNames)
			{
				UIFont hudFont = Common.Util.ResourceUtil.Load<UIFont>(UI_PANELS_ATLASE_FOLDER + name, false);
				// Font variants also depend on the language that is current when this runs.
				LayoutFont hudFontDef = LayoutFontFactory.CreateLayoutFont(name, _uiLayout, Common.Util.LocaUtil.Language);
				string hudPath =  Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.IsBiggerTablet ? hudFontDef.path2x : hudFontDef.path1x;
				UIFont replacement = Common.Util.ResourceUtil.Load<UIFont>(hudPath, false);
				hudFont.replacement = replacement;
				overridenFonts.Add(hudFont);
				
				//create caching for dynamic fonts
				if(replacement.dynamicFont != null)
					Common.Util.FontUtil.CreateDFontCache(replacement.dynamicFont);
			}
		}
		
#region NGUI Root Creation
		
		public GameObject ShowDialog<A,T1>(DIALOG_TYPE type, T1 ent, GameObject bottomChild, string tag = "", bool ignoreInputCheck = false) where A : MonoBehaviour where T1 : class
		{
			// The event is held back here and sent below after SetData, so listeners get a dialog
			// that already has its data.
			GameObject result = ShowDialog(type, bottomChild, false, tag, ignoreInputCheck);
			if(result!=null)
			{
				if(type != DIALOG_TYPE.NONE)
				{
					A tmp_dialog = result.GetComponent<A>();
					bool refresh = false;
					// A newly added component only gets SetData. An existing one also gets
					// Refresh, so Refresh never runs twice.
					if(tmp_dialog == null) 
						tmp_dialog = result.AddComponent<A>();
					else
						refresh = true;	//Refresh only when the dialog already existed. Avoids the calling of Refresh twice
					
					((Common.UI.Manager.IData<T1>)(object)tmp_dialog).SetData(ent);
					if(refresh)
					{
						Common.UI.Manager.IViewModel vm = result.GetInterface<Common.UI.Manager.IViewModel>();
						if(vm!=null)
						{
							vm.Refresh();
						}
					}
				}
				DispatchDialogEvent(Common.EventManagement.DialogEventType.Spawned,type,result, tag);
			}
			return result;
		}
		
		/// <summary>
		/// Creates a new dialog, with the given parent.
		/// </summary>
		/// <returns>The new dialog.</returns>
		/// <param name="type">Dialog type.</param>
		public GameObject ShowDialog(DIALOG_TYPE type, GameObject bottomChild, bool dispatchEvent = true, string tag = "", bool ignoreInputCheck = false)
		{
			// Entries whose objects were destroyed elsewhere are dropped first, so a stale entry
			// cannot make the type look open and block reopening.
			RemoveDestroyedDialogs();
			UpdateDialogRoot();
			
			// Once SetDialogsEnabled(true) has set the flag, new dialogs are refused unless the
			// caller passes ignoreInputCheck.
			if(type == DIALOG_TYPE.NONE || (!ignoreInputCheck && _wasMaintenanceAlreadyRequested) )
				return null;
			
			string name = UIDialogPaths.GetPath(type);
			
			//If its a popup of any type, close past popups
			if(IsPopupDialog(type))
			{
				CloseDialog(type, string.Empty);
			}
			
			//Check dialog doesn't exist in scene. Exit if it already exists
			GameObject dialog = null;
			// A dialog that is already open is returned as it is. It is not added to the history
			// or the stack again, and no Spawned event is sent.
			if(dialogs.TryGetValue(type,out dialog))
			{
				Common.Util.Logger.LogWarning(Helpers.StringTable.GetString2(48099) + type, Common.Util.LoggerCategory.UI);
				return dialog;
			}
			
			//Stores dialog components, to be used in this refrerence
			Common.UI.Manager.UIDialogConfigRef dialogConfigRef = null;
			Common.UI.Manager.UIDialogConfig dialogConfig = null;
			
			//Get a new dialog and add it to the pool management
			if (!m_dialogCache.Activate(type))
			{
				//Get the loaded prefab of the dialog and store its configuration
				GameObject prefab = Common.Util.ResourceUtil.Load<GameObject>(name, false);
				dialogConfigRef=prefab.GetComponent<Common.UI.Manager.UIDialogConfigRef>();
				if(dialogConfigRef!=null)
					dialogConfig = dialogConfigRef.config;
				
				//Instantiate a dialog a make it a child of the selected node
				if(dialogConfig!=null && dialogConfig.unscaled)
				{
					// Unscaled dialogs go under the separate unscaled root, and all others under
					// the scaled dialog root.
					dialog = NGUITools.AddChild(_uiDialogRootUnscaled, prefab);
					AnchorDialog(dialog, _uiDialogRootUnscaled);
				}
				else
				{
					dialog = NGUITools.AddChild(_uiDialogRoot, prefab);
					AnchorDialog(dialog, _uiDialogRoot);
				}
				//Save the dialog to scene
				m_dialogCache.TryToCache(type, dialog);
			}
			else
			{
				dialog = m_dialogCache.Get(type);
			}
			
			//Recover dialog configuration from info object
			dialogConfigRef=dialog.GetComponent<Common.UI.Manager.UIDialogConfigRef>();
			if(dialogConfigRef!=null)
			{
				dialogConfig = dialogConfigRef.GetConfig();
				
				//Update the config tag
				dialogConfig.tag = tag;
				
				if(dialogConfig.addToHistory)
					_hierarchyHistory.Add(type);
			}
				

			//Make sure this is not the preloader or other not important dialogs
			if(type != DIALOG_TYPE.NONE && (dialogConfig==null || !dialogConfig.ignoreOrder))
			{
				_hierarchyStack.Add(type);
			}

			// Open dialogs are hidden here unless their config sets ignoreFullscreen. The new
			// dialog is only added to dialogs further down, so this loop never hides it.
			if(dialogConfig!=null && (dialogConfig.fullscreen))
			{
				//Hide all other dialogs that are fullscreen
				foreach(GameObject dd in dialogs.Values)
				{
					Common.UI.Manager.UIDialogConfigRef dialogDiref = dd.GetComponent<Common.UI.Manager.UIDialogConfigRef>();
					if(dialogDiref == null || !dialogDiref.config.ignoreFullscreen)
						dd.SetActive(false);
				}
				
				if(dialogConfig.disableMainCamera)
				{
					if(Camera.main != null)
					{
						// The main camera is remembered so CloseDialog can enable it again.
						_currentActiveCamera = Camera.main;
						Camera.main.enabled = false;
						
						RenderSettings.ambientLight = Color.grey;
					}	
				}
			}
			
			// This runs only when bottomChild is given. The new dialog then gets its caller's
			// chain plus the caller.
			AddDialogCallHierarchy(dialog, bottomChild);
			
			//We change the depth of the dialog so it always appears the most on front
			dialog.transform.localPosition = new Vector3(dialog.transform.localPosition.x, dialog.transform.localPosition.y, dialogConfig==null?0:dialogConfig.zOrder );
			
			// The dialog is registered only after the fullscreen pass and the call hierarchy,
			// which is why the loop above leaves it visible.
			dialogs[type]=dialog;
			dialogConfigs[type]=dialogConfigRef;
			// The action buttons controller is kept while GAME_UI is open, and CloseDialog clears
			// it.
			if(type == DIALOG_TYPE.GAME_UI)
			{
				_lqActionsController = dialog.GetComponent<Game.UI.LQActionButtonsController>();
			}
			
			if(dispatchEvent)
			{
				DispatchDialogEvent(Common.EventManagement.DialogEventType.Spawned, type, dialog, tag);
			}

			return dialog;
		}
		
		/// <summary>
		/// Closes the dialog of the given type and shows the dialogs that were hidden by it.
		/// </summary>
		/// <param name="type">Dialog type.</param>
		/// <param name="tag">Tag sent with the event.</param>
		public void CloseDialog(DIALOG_TYPE type, string tag = "")
		{
			RemoveDestroyedDialogs();
			UpdateDialogRoot();
			
			if(type == DIALOG_TYPE.NONE)
				return;
			
			GameObject dialog;
			if(dialogs.TryGetValue(type, out dialog))
			{
				dialogs.Remove(type);
				dialogConfigs.Remove(type);
				if(_hierarchyHistory.Contains(type))
					_hierarchyHistory.Remove(type);
				if(_hierarchyStack.Contains(type))
					_hierarchyStack.Remove(type);
				
				if(dialog != null)
				{
					// MoveToCache returns false when the dialog is not kept for reuse, and only
					// then is it destroyed.
					if(!m_dialogCache.MoveToCache(type))
						GameObject.Destroy(dialog);
					if(type == DIALOG_TYPE.GAME_UI)
						_lqActionsController = null;
				}
				else
				{
					Common.Util.Logger.LogWarning(Helpers.StringTable.GetString2(48164) + type + Helpers.StringTable.GetString2(48263), Common.Util.LoggerCategory.UI);
				}
				
				//Find the topmost fullscreen dialog that is still open
				Common.UI.Manager.UIDialogConfigRef topFullscreen = null;
				bool disableMainCamera = false;
				// The stack runs bottom to top, so the last fullscreen dialog found is the topmost
				// one still open. Dialogs with ignoreOrder are never on the stack and so never
				// count here.
				foreach(DIALOG_TYPE openType in _hierarchyStack)
				{
					GameObject openDialog = GetDialog(openType);
					Common.UI.Manager.UIDialogConfigRef openConfig = openDialog.GetComponent<Common.UI.Manager.UIDialogConfigRef>();
					if(openConfig != null && openConfig.GetConfig().fullscreen)
						topFullscreen = openConfig;
				}
				
				// If a fullscreen dialog is left, only it and the dialogs above it on the stack
				// stay shown among the dialogs that honour fullscreen hiding. If none is left,
				// every open dialog is shown again.
				if(topFullscreen != null)
				{
					disableMainCamera = topFullscreen.GetConfig().disableMainCamera;
					int topIndex = _hierarchyStack.IndexOf(GetDialogType(topFullscreen.gameObject));
					foreach(GameObject dd in dialogs.Values)
					{
						Common.UI.Manager.UIDialogConfigRef dialogDiref = dd.GetComponent<Common.UI.Manager.UIDialogConfigRef>();
						if(dialogDiref == null || !dialogDiref.config.ignoreFullscreen)
							dd.SetActive(_hierarchyStack.IndexOf(GetDialogType(dd)) >= topIndex);
					}
				}
				else
				{
					foreach(GameObject dd in dialogs.Values)
						dd.SetActive(true);
				}
				
				// The camera turned off by a fullscreen dialog stays off only while the topmost
				// remaining fullscreen dialog also asks for that. The ambient light set on open is
				// not changed here.
				if(_currentActiveCamera != null)
					_currentActiveCamera.enabled = !disableMainCamera;
				
				// The Destroyed event is sent even when the dialog went back to the cache, and it
				// carries no object.
				DispatchDialogEvent(Common.EventManagement.DialogEventType.Destroyed, type, null, tag);
			}
			else
			{
				Common.Util.Logger.LogWarning(Helpers.StringTable.GetString2(48314) + type.ToString() + Helpers.StringTable.GetString2(48409), Common.Util.LoggerCategory.UI);
			}
		}
		
		/// <summary>
		/// Closes the given dialog object, if it is an open dialog.
		/// </summary>
		public void CloseDialogObject(GameObject dialog, string tag = "")
		{
			DIALOG_TYPE type = DIALOG_TYPE.NONE;
			// This is a linear search. An object that is not an open dialog is ignored.
			foreach(KeyValuePair<DIALOG_TYPE,GameObject> kvp in dialogs)
			{
				if(dialog == kvp.Value)
				{
					type = kvp.Key;
					break;
				}
			}
			
			if(type != DIALOG_TYPE.NONE)
				CloseDialog(type, tag);
		}
		
		private void UpdateDialogRoot()
		{
			// If there is no main camera, the last one seen is kept.
			if(Camera.main!=null)
			{
				if(_uiCamera!=Camera.main)
					_uiCamera = Camera.main;
			}
		}
		

		
		private void AddDialogCallHierarchy(GameObject dialog, GameObject bottomChild)
		{
			if(bottomChild!=null)
			{
				DIALOG_TYPE type = UIExtension.GetDialogType(bottomChild);
				
				//Get the father hierarchy and add it to the current dialog one
				DialogCallHierarchy hierarchy =  dialog.AddComponent<DialogCallHierarchy>();
				// The caller's chain is copied and then the caller is added, so opening C from B
				// from A gives C the chain A, B. If the caller is not an open dialog, the chain
				// stays empty.
				if(type!=DIALOG_TYPE.NONE)
				{
					DialogCallHierarchy whoCalledMe = GetDialog(type).GetComponent<DialogCallHierarchy>();
					DialogCallHierarchy.CloneList(whoCalledMe,hierarchy);
					
					//Add the current father to the pile
					hierarchy.hierarchy.Add( new Caller(type,bottomChild)  );
				}
			}
		}
		
		public bool IsPopupDialog(DIALOG_TYPE dType)
		{
			switch(dType)
			{
			case DIALOG_TYPE.GENERIC_POPUP_DIALOG:
				return true;
			}
			return false;
			
		}
		
		
		/// <summary>
		/// Sets the input layers, so only the needed layer is activated.
		/// </summary>
		/// <param name="mask">Mask.</param>
		public void SetEventReceiverMask(LayerMask mask)
		{
			_cams.eventReceiverMask = mask;
		}
		
		/// <summary>
		/// As its name indicates
		/// </summary>
		public void ResetEventReceiverMask()
		{
			_cams.eventReceiverMask = _layers;
		}
		
		
		/// <summary>
		/// Anchors the dialog to the given node.
		/// </summary>
		/// <param name="child">The object.</param>
		/// <param name="node">The object that will be used as the anchor of the child.</param>
		public void AnchorDialog(GameObject child, GameObject node)
		{
			UIRect rect = child.GetComponent<UIRect>();		
			
			if( rect != null)
			{
				rect.SetAnchor(node);
				SetAnchorOffsets(child);
			}
			
		}

		/// <summary>
		/// Stretches an anchored dialog over its anchor node: every edge on the node's edge, with
		/// no offset.
		/// </summary>
		public void SetAnchorOffsets(GameObject child)
		{
			UIRect rect = child.GetComponent<UIRect>();
			if(rect == null)
				return;
			rect.leftAnchor.Set(0f, 0f);
			rect.rightAnchor.Set(1f, 0f);
			rect.bottomAnchor.Set(0f, 0f);
			rect.topAnchor.Set(1f, 0f);
			rect.ResetAndUpdateAnchors();
		}

		/// <summary>
		/// Parents the given object to the UI root.
		/// </summary>
		public void SetDialogParent(GameObject child)
		{
			child.transform.parent = _uiRoot.transform;
		}
		
#endregion

		
		/// <summary>
		/// Gets the dialog by passing in the type.
		/// </summary>
		/// <returns>A gameObject representing the dialog.</returns>
		/// <param name="dialogType">Dialog type.</param>
		public GameObject GetDialog(DIALOG_TYPE dialogType)
		{
			// Returns null when the type is not open. An entry may still hold a destroyed object
			// until the next show or close cleans it up.
			if(IsDialogOpen(dialogType))
				return dialogs[dialogType];
			return null;
		}
		
		/// <summary>
		/// Determines whether the dialog of the specified type is open.
		/// </summary>
		/// <returns><c>true</c> if the dialog is open; otherwise, <c>false</c>.</returns>
		/// <param name="dialogType">Dialog type.</param>
		public bool IsDialogOpen(DIALOG_TYPE dialogType)
		{
			return dialogs.ContainsKey(dialogType);
		}
		
		/// <summary>
		/// Activates the dialog.
		/// </summary>
		/// <returns><c>true</c>, if set dialog active was activated, <c>false</c> otherwise.</returns>
		/// <param name="dialogType">Dialog type.</param>
		/// <param name="state">If set to <c>true</c> show.</param>
		public bool SetDialogActive(DIALOG_TYPE dialogType, bool state)
		{
			if(IsDialogOpen(dialogType))
			{
				dialogs[dialogType].SetActive(state);
				// The event is sent even when the state does not change.
				DispatchDialogEvent(state?Common.EventManagement.DialogEventType.Activated:Common.EventManagement.DialogEventType.Deactivated, dialogType,dialogs[dialogType], string.Empty);
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Activates a bunch of dialogs in one call
		/// </summary>
		/// <param name="state">If set to <c>true</c> show.</param>
		/// <param name="dialogTypes">Dialog types.</param>
		public void SetDialogsActive(bool state, params DIALOG_TYPE[] dialogTypes)
		{
			foreach(DIALOG_TYPE d in dialogTypes)
			{
				SetDialogActive(d,state);
			}
		}
		
		/// <summary>
		/// Returns #TYPE for a specified UnityEngine.GameObject
		/// </summary>
		/// <returns>ENum #TYPE for that dialog</returns>
		/// <param name="dialog">The dialog.</param>
		public DIALOG_TYPE GetDialogType(GameObject dialog)
		{
			foreach(KeyValuePair<DIALOG_TYPE,GameObject> kvp in dialogs)
			{
				if(kvp.Value == dialog)
				{
					return kvp.Key;
				}
			}
			return DIALOG_TYPE.NONE;
		}
		
		/// <summary>
		/// Destroys all the Dialogs. Don't confuse with CloseAllDialogs, which is only for a certain period of the game.
		/// </summary>
		public void Shutdown2()
		{
			// The flag is cleared so dialogs can be shown again after the shutdown.
			_wasMaintenanceAlreadyRequested = false; 
			CloseAllDialogs(true);
			_wasMaintenanceAlreadyRequested = false; 
			Quantities.Shutdown();
			if(m_dialogCache!=null)
				m_dialogCache.ShutDown();

			// NGUI's fallthrough receiver is cleared so events stop going to an object of the old
			// root.
			UICamera.fallThrough = null;
			UnityEngine.GameObject.Destroy(_uiRoot);
			_uiLoaded = false;
			_uiRoot = null;
			
			// Undoes any pause left on the time scale.
			Time.timeScale=1f;
		}
		
		/// <summary>
		/// Closes all dialogs and child dialogs, with the exception of the persistent ones, which is important at certain game points.
		/// </summary>
		public void CloseAllDialogs(bool deletePersistant = false)
		{
			RemoveDestroyedDialogs();
			
			//Gather all the keys. This allows us to remove items from dialogs in the loop
			List<DIALOG_TYPE> keys = new List<DIALOG_TYPE>();
			foreach(KeyValuePair<DIALOG_TYPE,GameObject> dialog in dialogs)
			{
				Common.UI.Manager.UIDialogConfigRef dialogConfig=dialog.Value.GetComponent<Common.UI.Manager.UIDialogConfigRef>();
				// A dialog without a config reference is always closed. Persistant ones are kept
				// unless deletePersistant is true.
				if(dialogConfig!=null)
				{
					if(!deletePersistant && dialogConfig.GetConfig().persistant)
						continue;
				}
				keys.Add(dialog.Key);
			}

			//Close each
			foreach(DIALOG_TYPE key in keys)
			{
				CloseDialog(key, string.Empty);
			}
		}
		
		/// <summary>
		/// Removes the dialogs whose objects were destroyed from all the bookkeeping lists
		/// </summary>
		private void RemoveDestroyedDialogs()
		{
			List<DIALOG_TYPE> destroyed = new List<DIALOG_TYPE>();
			foreach(KeyValuePair<DIALOG_TYPE,GameObject> kvp in dialogs)
			{
				// Unity's == treats a destroyed object as null, so this finds dialogs destroyed
				// outside CloseDialog.
				if(kvp.Value == null)
					destroyed.Add(kvp.Key);
			}
			
			foreach(DIALOG_TYPE type in destroyed)
			{
				dialogs.Remove(type);
				dialogConfigs.Remove(type);
				if(_hierarchyHistory.Contains(type))
					_hierarchyHistory.Remove(type);
				if(_hierarchyStack.Contains(type))
					_hierarchyStack.Remove(type);
			}
		}
		
#region Alert Pop-ups


		/// <summary>
		/// Reacts to the back button: steps back in the dialog history, closes the side menu or asks for pausing the game.
		/// </summary>
		public void HandleBackButton()
		{
			// While the bottom panel is enabled, the back button does nothing.
			if(bottomPanel != null && bottomPanel.enabled)
				return;
			
			// With exactly one history entry in this scene and no preloader, an open side menu is
			// closed before the history is considered.
			if(_hierarchyHistory.Count == 1 && Application.loadedLevelName == Helpers.StringTable.GetString2(9684) &&
				!IsDialogOpen(DIALOG_TYPE.PRELOADER) && Common.UI.Dialogs.SideMenuController.IsOpen())
			{
				Common.UI.Dialogs.SideMenuController.CloseIfOpenStatic();
				return;
			}
			
			// The back step acts only when the newest history dialog is active and also on top of
			// the stack. Either way the press ends here.
			if(_hierarchyHistory.Count > 0 && _hierarchyStack.Count > 0)
			{
				DIALOG_TYPE lastInHistory = _hierarchyHistory[_hierarchyHistory.Count - 1];
				GameObject dialog = dialogs[lastInHistory];
				if(dialog.activeSelf && _hierarchyStack[_hierarchyStack.Count - 1] == lastInHistory)
				{
					// A dialog that implements IHistory handles the step itself instead of being
					// closed.
					IHistory history = dialog.GetInterface<IHistory>();
					if(history != null)
						history.OnHistoryBack();
					else
						CloseDialog(lastInHistory, string.Empty);
				}
				return;
			}
			
			// Without history, back toggles pause during a game. Otherwise it closes the side
			// menu, or else offers the leave dialog on Android. Nothing happens while the
			// preloader is open.
			if(!IsDialogOpen(DIALOG_TYPE.PRELOADER))
			{
				if(Game.Core.GameManagerBase.GetInstance() != null)
					Common.UI.Dialogs.SideMenuController.TogglePauseGame();
				else if(Common.UI.Dialogs.SideMenuController.IsOpen())
					Common.UI.Dialogs.SideMenuController.CloseIfOpenStatic();
				else
					ShowPopUp();
			}
		}

		/// <summary>
		/// Opens the pause menu if the game allows it.
		/// </summary>
		public void ShowPauseMenu()
		{
			// Nothing opens while the intro dialog is on top.
			if(GetTopDialogType() == DIALOG_TYPE.INTRO_DIALOG) //we are in the startup dialog
				return;
			
			if(Game.Core.GameManagerBase.GetInstance() != null)
			{
				// The menu opens only when nothing but communication settings is shown, the game
				// is not already paused and there is no dialog history.
				if(ShouldShowGamePausedMenu())
				{
					Common.UI.Dialogs.SideMenuController.OpenPause();
				}
			}
		}

		
		/// <summary>
		/// Quits the application if the quit button was clicked on android
		/// </summary>
		public void QuitApplication()
		{
			if(!IsAndroidPlatform())
				return;
			
			Application.Quit();
		}

		/// <summary>
		/// Ends the level-up step of a level change: the level-up popup, which leaves the back step
		/// to this, is closed.
		/// </summary>
		public void PopLevelChangeSequence()
		{
			GameObject popup = GetDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG);
			Common.UI.Manager.UIDialogConfigRef configRef = popup == null ? null : popup.GetComponent<Common.UI.Manager.UIDialogConfigRef>();
			if(configRef != null && configRef.GetConfig().tag == Common.UI.Dialogs.DialogNames.LevelUpDialog)
				CloseDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG, string.Empty);
		}

		public void ShowPopUp()
		{
			if(!IsAndroidPlatform())
				return;

			Common.Util.PopUpUtil.ShowLeaveGameDialog();
		}
		
		private bool IsAndroidPlatform()
		{
			return Application.platform == RuntimePlatform.Android;
		}
		
		/// <summary>
		/// We check whether its ok to open the game paused menu
		/// </summary>
		/// <returns><c>true</c> if this instance should show game paused menu; otherwise, <c>false</c>.</returns>
		private bool ShouldShowGamePausedMenu()
		{
			return Common.UI.UIUtil.IsShowingDialogButCommunicationSettings() == false && 
				Game.Core.GameManagerBase.GetInstance().GamePaused() == false && 
					GetDialogHistoryCount() == 0; //no history... we don't want to show the history one
		}
		

#endregion
		
		/// <summary>
		/// Shows the loader
		/// </summary>
		public void ShowLoadingBar()
		{
			// Progress 0 goes out on the global event system, not this manager's dispatcher.
			Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.InitEvent(Common.EventManagement.InitType.ShowLoadingBar, 0f));

			// HideLoadingBar destroys the loader, so after that only a newly loaded root can show
			// it. The event is still dispatched.
			if(_uiLoader!=null)
				NGUITools.SetActive(_uiLoader, true);
		}
		
		/// <summary>
		/// this function gets rid of the please wait loader
		/// </summary>
		public void HideLoadingBar()
		{
			if(_uiLoader!=null)
				NGUITools.Destroy(_uiLoader);
		}
		
		
		/// <summary>
		/// This function registers some UI helping basic 
		/// information, which is used by the UI to determine the layout/ scale/ etc.
		/// </summary>
		private void StoreDeviceInformation()
		{
			Common.Util.Logger.Log(Helpers.StringTable.GetString2(48033) + Common.Util.DeviceUtil.GetDeviceTrackingInfo().ToString(), Common.Util.LoggerCategory.INFO);
			
			//We save the resolution of the device and its DPI, so we can apply some basic scaling techniques
			Common.Util.DeviceUtil.GetAndroidScreenInfo( out screenResWidth, out screenResHeight, out deviceDPI, out deviceType );
			
			//We need to store how powerful this device is so that we can do some graphical scaling adjustments to the UI
			CheckDevicePerformance();
			
			Common.Util.Logger.Log(Helpers.StringTable.GetString2(48072) + resourceScalar, Common.Util.LoggerCategory.UI);
		}
		
		private void CheckDevicePerformance()
		{
			// Only devices at least 250 wide with a type of 3 or more count as bigger tablets and
			// get the 2x assets.
			deviceFasterThaniPad2 = ((screenResWidth >= 250f) ? (deviceType >= 3) : false);
			
			// Types map to layouts like this: below 2 is phone, 2 is large phone, 3 is small
			// tablet, 4 and above is large tablet.
			if (deviceType < 2) {
				_uiLayout = UI_LAYOUT.PHONE;
			} else if (deviceType < 3) {
				_uiLayout = UI_LAYOUT.LARGE_PHONE;
			} else if (deviceType < 4) {
				_uiLayout = UI_LAYOUT.SMALL_TABLET;
			} else {
				_uiLayout = UI_LAYOUT.LARGE_TABLET;
			}

			// The scalar is a layout factor divided by the DPI, then multiplied by the device
			// correction. A phone at 320 DPI gets 1.8 / 320 = 0.005625.
			switch (_uiLayout) {
			case UI_LAYOUT.PHONE:
				resourceScalar = 1.8f / deviceDPI;
				break;
			case UI_LAYOUT.LARGE_PHONE:
				resourceScalar = 2f / deviceDPI;
				break;
			case UI_LAYOUT.SMALL_TABLET:
				resourceScalar = 1f / deviceDPI;
				break;
			case UI_LAYOUT.LARGE_TABLET:
				resourceScalar = 1.25f / deviceDPI;
				break;
			}

			//correct for specific devices whose DPI doesn't match the size of the UI
			resourceScalar *= GetDeviceScale();
		}
		
		public bool IsBiggerTablet { get { return deviceFasterThaniPad2; } }
		
		public float ResourceScale { get { return resourceScalar; } }
		
		/// <summary>
		/// The device's UI size correction from the config (1 when none applies).
		/// </summary>
		public float ScaleCorrection { get { return GetDeviceScale(); } }
		
		/// <summary>
		/// DPI corrections for some devices, based on the project's config file. Some devices might dislay UI elements too small/too big if we rely solely on the DPI. 
		/// This solves the discrepancies.
		/// </summary>
		private float GetDeviceScale()
		{
			// return default value if the object manager's config/DeviceDPI corrections are not loaded yet
			if(Common.ObjectManager.ObjectManagerHub.Instance==null ||
				Common.ObjectManager.ObjectManagerHub.Instance.Static==null ||
					Common.ObjectManager.ObjectManagerHub.Instance.Static.DeviceUIScaleCorrections==null ||
					Common.ObjectManager.ObjectManagerHub.Instance.Static.DeviceUIScaleCorrections.Corrections==null)
				return 1;
			
			string deviceName = SystemInfo.deviceModel;
			
			// The first entry whose partialModelString occurs in the model name wins, so list
			// order matters. The match is case sensitive, and a scale of 1.25 gives 1 / 1.25 =
			// 0.8.
			foreach(DeviceUIScaleCorrection dui in Common.ObjectManager.ObjectManagerHub.Instance.Static.DeviceUIScaleCorrections.Corrections)
			{
				if(deviceName.Contains(dui.partialModelString))
				{
					return 1f/dui.scale;
				}
			}
			
			return 1;
		}
		
		public string GetScreenInfoString()
		{
			return  Helpers.StringTable.GetString2(48501) + screenResWidth
					+ Helpers.StringTable.GetString2(48512) + screenResHeight
					+ Helpers.StringTable.GetString2(48525) + deviceDPI
					+ Helpers.StringTable.GetString2(48546) + deviceType
					+ Helpers.StringTable.GetString2(48585) + resourceScalar;
		}

		/// <summary>
		/// Freezes both UI roots and makes RefreshLayout skip the panel pass until this is called
		/// with false.
		/// </summary>
		public void SetLayoutFrozen(bool inUILoaded)
		{
			_frozenSize = inUILoaded;
			
			_uiDialogRootUnscaled.GetComponent<UIRoot>().FreezeSize( inUILoaded );
			_uiDialogRoot.GetComponent<UIRoot>().FreezeSize( inUILoaded );
		}


		public bool IsInputPaused()
		{
			// Any open dialog with pauseInput pauses input. Dialogs without a config reference are
			// stored as null and skipped.
			foreach(Common.UI.Manager.UIDialogConfigRef dialogConfig in dialogConfigs.Values)
			{
				if(dialogConfig == null)
					continue;
				if(dialogConfig.config != null && dialogConfig.config.pauseInput)
				{
					return true;
				}
			}
			return Common.UI.Dialogs.SideMenuController.IsOpen();
		}
		
		public bool IsGameplayPaused()
		{
			foreach(Common.UI.Manager.UIDialogConfigRef dialogConfig in dialogConfigs.Values)
			{
				if(dialogConfig == null)
					continue;
				if(dialogConfig.config != null && dialogConfig.config.pauseGameplay)
				{
					return true;
				}
			}
			return Common.UI.Dialogs.SideMenuController.IsOpen();
		}
		
		
		/// <summary>
		/// Passing true makes ShowDialog refuse new dialogs unless ignoreInputCheck is set. Passing
		/// false allows them again.
		/// </summary>
		public void SetDialogsEnabled(bool state)
		{
			_wasMaintenanceAlreadyRequested = state;
		}
		

		public List<LayoutFont> GetLayoutFonts(string name)
		{
			// LoadLayoutConfigurations must have run first, because the table is null until then.
			return layoutConfigFonts.RetrieveFromName(name).layoutFont;
		}
		
		public List<LayoutDefinition> GetLayoutAtlases(string name)
		{
			return layoutConfigAtlases.RetrieveFromName(name).layoutAtlas;
		}


		#region Event Handling

		public void DispatchDialogEvent(Common.EventManagement.DialogEventType eventType, DIALOG_TYPE dialogType, GameObject dialogGO, string tag = "")
		{
			Common.Util.Logger.Log(string.Format(Helpers.StringTable.GetString2(48434), eventType.ToString(), dialogType.ToString()), Common.Util.LoggerCategory.UI);
			Dispatcher.Dispatch( new Common.EventManagement.DialogEvent( eventType, dialogType, dialogGO, tag ) );		
		}

		public UICamera GetUiCamera()
		{
			return _cams;
		}

		/// <summary>
		/// The reply of the server's task came through: no connection error stands over the
		/// dialogs (the task is the server's id of the request).
		/// </summary>
		public bool IsSuccessfulNetworkReply(int task)
		{
			return !IsDialogOpen(DIALOG_TYPE.RETRY_CONNECTION);
		}

		/// <summary>
		/// The open dialog goes into the back-button history, if it is not there, with the tag.
		/// </summary>
		public void AddHistory(DIALOG_TYPE type, string tag)
		{
			if(dialogConfigs.ContainsKey(type) && dialogConfigs[type] != null)
				dialogConfigs[type].GetConfig().tag = tag;
			if(dialogs.ContainsKey(type) && !_hierarchyHistory.Contains(type))
				_hierarchyHistory.Add(type);
		}

		/// <summary>
		/// returns how many dialog levels we have histories for
		/// </summary>
		/// <returns></returns>
		public int GetDialogHistoryCount()
		{
			return _hierarchyHistory.Count;
		}

		/// <summary>
		/// Gets the current dialog cache
		/// </summary>
		/// <returns>The current dialog cache.</returns>
		public DialogCache GetDialogCache()
		{
			return m_dialogCache;
		}

		public DIALOG_TYPE GetTopDialogType()
		{
			// Dialogs with ignoreOrder are never reported as the top dialog.
			if(_hierarchyStack.Count > 0)
				return _hierarchyStack[_hierarchyStack.Count - 1];

			return DIALOG_TYPE.NONE;
		}
		
		#endregion

		#region maintenance

		public void ShowMaintenanceOverlay(bool show, int time = 0)
		{
			if(show)
			{
				_maintenanceOverlay.SetTime(time);
				_maintenanceOverlay.gameObject.SetActive(true);
			}
			else
			{
				// Hide runs only on a visible overlay, so hiding it twice does nothing.
				if(_maintenanceOverlay.gameObject.activeSelf)
				{
					_maintenanceOverlay.Hide();
					_maintenanceOverlay.gameObject.SetActive(false);
				}
			}
		}
		
		#endregion

		public bool IsOnlyWorldMapOpen()
		{
			// An empty history counts as only the world map being open.
			if(GetDialogHistoryCount() == 0)
				return true;

			return Common.Util.DungeonUtil.IsDungeonLevel() && GetDialogHistoryCount() == 1 && IsDialogOpen(DIALOG_TYPE.WORLD_MAP);
		}
	}
}
