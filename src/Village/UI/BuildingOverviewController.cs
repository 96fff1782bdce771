/*
 * Drives a building overview dialog. InitViewModel reads a BuildingOverviewData from the
 * BuildingOverviewDataRef, localizes its header and maps each ButtonData entry, in order, onto the
 * next UI button. Each shown button gets an EventDelegate that calls Trigger with its entry index.
 * Trigger either runs the entry's own open callback or shows the entry's dialog type. Buttons
 * without an entry are hidden, and a "coming soon" object appears when none are shown. On destroy
 * the dialog closes, the stored delegates are removed from the buttons and any open upgrade dialog
 * is hidden.
 */
using UnityEngine;
using Village.Buildings;
using System.Collections.Generic;
using Common.Util;
using System.Collections.Generic;
using System;
using Common.UI;
using System.Collections.Generic;
using Common.UI.Manager;
using Village.Util;
using Village.Buildings;
using Common.Util;

namespace Village.UI
{
    //INTERNAL CLASSES  ==================================================================================================

    [System.Serializable]
    public class ButtonData
    {
        /// <summary>
        /// Used as the button's icon name through GetButtonIcon.
        /// </summary>
        public string idString;
        public DIALOG_TYPE dialog;
        /// <summary>
        /// When set, Trigger calls this with the overview's game object instead of showing the
        /// dialog type.
        /// </summary>
        public BuildingComponent.DialogOpenFunction OpenDialog;
    }

    [System.Serializable]
    public class BuildingOverviewData
    {
        public string headerIdString;
        public List<ButtonData> buttonData = new List<ButtonData>();
    }

    //IVIEW =============================================

    public class BuildingOverviewDataRef : MonoBehaviour, IData<BuildingOverviewData>
    {            
        /// <summary>
        /// Must be set before InitViewModel runs; a null value makes it return without touching the
        /// header or buttons.
        /// </summary>
        public BuildingOverviewData data;
    
        public void SetData(BuildingOverviewData d)
        {
            data = d;
        }
    
        public BuildingOverviewData GetData()
        {
            return data;
        }
    }

    public class BuildingOverviewController : ViewModel
    {
        //EDITOR VARIABLES ================================================================================================

        public UILabel header;
        public List<UIButton> buttons;
        
        public GameObject comingSoon;
        
        //PRIVATE VARIABLES ================================================================================================
        private BuildingOverviewData data;

        /// <summary>
        /// Kept so OnDestroy can remove exactly the delegates added here from each button's
        /// onClick.
        /// </summary>
        private Dictionary<UIButton, EventDelegate> eventDelegates = new Dictionary<UIButton, EventDelegate>();
        
        //INIT CODE ================================================================================================

        public override void InitViewModel()
        {
            // Expects a BuildingOverviewDataRef on the same game object.
            data = this.GetComponent<BuildingOverviewDataRef>().GetData();
            if (data == null)
            {
                return;
            }
            
            header.text = LocaUtil.Get(data.headerIdString);
            
                
            SetupDefaultBehaviour();   
            
        }

        private void SetupDefaultBehaviour()
        {
            int dialogNum = 0;
            int buttonsShown = 0;
            foreach (UIButton button in buttons)
            {
                // dialogNum only advances for a shown button, so once an index yields NONE every
                // later button is hidden too. With three buttons and two entries, buttons 0 and 1
                // get indices 0 and 1, while button 2 asks for index 2, which is past Count, and
                // is hidden.
                if (GetDialog(dialogNum) == DIALOG_TYPE.NONE)
                {
                    button.gameObject.SetActive(false);
                }
                else
                {
                    button.gameObject.SetActive(true);
                    
                    buttonsShown++;
                    
                    EventDelegate delegateEvent = new EventDelegate();
                    
                    delegateEvent.target = this;
                    // On click, NGUI calls the method with this name on target and passes the
                    // stored parameter as Trigger's index.
                    delegateEvent.methodName = "Trigger";
                    delegateEvent.parameters[0].value = dialogNum;

                    UIUtil.SetIcon(button.gameObject, GetButtonIcon(dialogNum));
                    dialogNum++;
                    
                    EventDelegate.Add(button.onClick, delegateEvent);
                    eventDelegates[button] = delegateEvent;
                }
                    
            }
        
            // Shown only when no entry produced a button.
            comingSoon.SetActive(buttonsShown == 0);
        }
        
        //EVENT CODE ================================================================================================
        
        public void OnClose()
        {
            this.CloseDialogForObject(string.Empty);
        }
        
        public void Trigger(int index)
        {
            // Expects index to lie within buttonData; a custom callback takes precedence over the
            // entry's dialog type.
            if (data.buttonData[index].OpenDialog != null)
            {
                data.buttonData[index].OpenDialog(gameObject);
            }
            else
            {
                DIALOG_TYPE dialogType = GetDialog(index);
                
                GameObject newDialog = this.ShowDialog(dialogType, gameObject);       

            }
        }
        
        public void TriggerDefault()
        {
            // Opens the first entry, the same as clicking the first shown button.
            Trigger(0);
        }
        
        //UNITY CODE ================================================================================================

        private DIALOG_TYPE GetDialog(int index)
        {
            // Indices past the list map to NONE, which hides the matching button.
            if (index >= data.buttonData.Count)
            {
                return DIALOG_TYPE.NONE;
            }

            return data.buttonData[index].dialog;
        }
        
        private string GetButtonIcon(int index)
        {
            // Indices past the list get an empty icon name.
            if (index >= data.buttonData.Count)
            {
                return string.Empty;
            }

            return data.buttonData[index].idString;
        }

        private new void OnDestroy()
        {
            OnClose();
            
            // Unhooks every delegate added in SetupDefaultBehaviour, so the buttons no longer call
            // Trigger on this destroyed component.
            foreach (var button_delegate in eventDelegates)
            {
                EventDelegate.Remove(button_delegate.Key.onClick, button_delegate.Value);
            }

            if (this.IsDialogOpen(DIALOG_TYPE.UPGRADE_DIALOG))
            {
                this.HideDialog(DIALOG_TYPE.UPGRADE_DIALOG);
            }
            
        }
    }
}
