/*
 * Shows a quantity's icon, title, description, amount and meter in a dialog. Trigger reuses an
 * open QUANTITY_FACADE_INFO dialog or opens one, and UpdateDisplay then fills the labels and
 * pauses the game. Close, OnHistoryBack and OnDialogEvent all go through the static CloseInstance,
 * which resumes the game and closes the dialog. Start and OnDestroy add and remove the dialog
 * event listener on the same dispatcher.
 */
using UnityEngine;
using Common.UI.Elements;
using Common.Util;
using Common.EventManagement;

using UIManagement;

namespace Game.UI
{
    public class QuantityFacadeInfoUI : MonoBehaviour, IHistory
    {
        #region Fields
        public UISprite icon;
        
        public UILabel titleLabel;
        public UILabel textLabel;

        public UILabel numbersLabel;
        
        public SimpleClippedMeter clippedMeter;
        
        public UILabel headerLabel;

        public GameObject levelInfo;
        public UILabel levelLabel;

        /// <summary>
        /// Meter colors per quantity kind; a kind with no entry gets no visible fill.
        /// </summary>
        public TypeColor[] typeColors;
        #endregion

        #region UnityMethods
        private void Start()
        {
            Common.EventManagement.Events dispatcher = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher;
            dispatcher.AddListener<DialogEvent>(OnDialogEvent);
        }

        private void OnDestroy()
        {
            Common.EventManagement.Events dispatcher = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher;
            dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
        }
        #endregion

        public void UpdateDisplay(QuantityFacade quantity)
        {
            Game.Core.GameManagerBase gmBase = Game.Core.GameManagerBase.GetInstance();
            if (gmBase != null)
            { 
                gmBase.Pause(false);
            }
            // The lower-cased kind name is the title's loca key and also the end of the
            // description's key.
            string type = quantity.Kind.ToString().ToLower();
            icon.spriteName = quantity.Sprite;
            titleLabel.text = LocaUtil.GetText(type);
            numbersLabel.text = GetNumberLabel(quantity);
            textLabel.text = Common.Util.LocaUtil.GetText(Common.Util.Locas.HLP + LocaUtil.SUFFIX_COCKPIT_GEN_OBJECTIVE + type);
            SetNumberFillWidth(quantity);

            // Only the Xp kind shows the level row, filled with the player's current level.
            if (quantity.Kind == QuantityFacade.Type.Xp)
            {
                levelInfo.SetActive(true);
                levelLabel.text = LocaUtil.GetText(Locas.Objective_PlayerLevel__I, string.Empty, Common.ObjectManager.ObjectManagerHub.Instance.PlayerProgression.GetPlayerLvl().ToString());
            }
            else 
            {
                levelInfo.SetActive(false);
            }
        }
        
        /// <summary>
        /// int.MaxValue marks a quantity without a maximum, and its fill is hidden.
        /// Short-circuiting means SetColors is not even evaluated then. The fill is also hidden
        /// when no color entry matches, and the meter still animates to the amount either way.
        /// </summary>
        private void SetNumberFillWidth(QuantityFacade quantity)
        {
            clippedMeter.maxValue = quantity.MaxAmount;
            bool show = quantity.MaxAmount < int.MaxValue && SetColors(quantity.Kind);
            clippedMeter.fill.enabled = show;
            clippedMeter.fillPrevious.enabled = show;
            clippedMeter.AnimateValueTo(quantity.Amount);
            headerLabel.text = Common.Util.LocaUtil.GetText(GetHeaderLocaKey(quantity));
        }

        /// <summary>
        /// The first entry with a matching type wins; without one, the meter colors are left
        /// unchanged and false is returned.
        /// </summary>
        private bool SetColors(QuantityFacade.Type type)
        {
            for (int i = 0; i < typeColors.Length; i++)
            {
                TypeColor tC = typeColors[i];
                if (tC.type == type)
                {
                    clippedMeter.mainColor = tC.mainColor;
                    clippedMeter.prevValueColor = tC.previousColor;
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Only Xp has a header key, and every other kind gets an empty key.
        /// </summary>
        private string GetHeaderLocaKey(QuantityFacade quantity) 
        {
            switch (quantity.Kind)
            {
                case QuantityFacade.Type.Xp:
                    return Locas.COCKPIT_QUANTITY_XP_HEADER;

                default: 
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Rounds the amount. For example, 12.6 of 50 becomes a ratio of 13 and 50, while a
        /// MaxAmount of int.MaxValue formats only 13.
        /// </summary>
        private string GetNumberLabel(QuantityFacade quantity) 
        {   
            if (quantity.MaxAmount != int.MaxValue)
            {
                return TextUtil.FormatRatio(Mathf.RoundToInt(quantity.Amount), quantity.MaxAmount);
            }
            else
            {
                return TextUtil.FormatInteger(Mathf.RoundToInt(quantity.Amount));
            }
        }

        #region StaticMethods
        /// <summary>
        /// When neither an open dialog nor a newly shown one is available, only a log entry is
        /// written.
        /// </summary>
        public static void Trigger(QuantityFacade quantity, GameObject caller)
        {
            GameObject infoGo = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.QUANTITY_FACADE_INFO);
            if (infoGo == null)
            {
                infoGo = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.QUANTITY_FACADE_INFO, caller, true, string.Empty, false);
            }
            if (infoGo != null)
            {
                QuantityFacadeInfoUI facadeInfo = infoGo.GetComponent<QuantityFacadeInfoUI>();
                facadeInfo.UpdateDisplay(quantity);
            }
            else 
            {
                Common.Util.Logger.Log("Dialog is missing!", Common.Util.LoggerCategory.NO_CATEGORY);
            }
            
        }
        #endregion

        /// <summary>
        /// Closes this dialog when the side menu or quest list dialog switches to full size; other
        /// events are ignored.
        /// </summary>
        private void OnDialogEvent(DialogEvent e)
        {
            if (e.GetDialogType() == DIALOG_TYPE.SIDE_MENU_DIALOG || e.GetDialogType() == DIALOG_TYPE.QUEST_LIST)
            {
                DialogEventType dialogEventType = e.EventType;

                if (dialogEventType == DialogEventType.FullSize)
                {
                    Close();
                }
            }
        }

        public void Close()
        {
            QuantityFacadeInfoUI.CloseInstance();
        }

        #region InterfaceMethods
        public void OnHistoryBack()
        {
            Close();
        }
        #endregion

        #region StaticMethods
        /// <summary>
        /// Being static, it lets callers close the dialog without a reference to the component.
        /// </summary>
        public static void CloseInstance() 
        {
            Game.Core.GameManagerBase gmBase = Game.Core.GameManagerBase.GetInstance();
            if (gmBase != null)
            { 
                gmBase.Resume(false, false);
            }
            Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.QUANTITY_FACADE_INFO, string.Empty);
        }
        #endregion

        #region Datastructurs
        /// <summary>
        /// Serializable so that entries can be set up per kind in the Inspector.
        /// </summary>
        [System.Serializable]
        public struct TypeColor
        {
            public QuantityFacade.Type type;
            public Color mainColor;
            public Color previousColor;
        }
        #endregion
    }
}
