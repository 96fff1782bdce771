/*
 * A dialog that shows one quantity's icon, name, description, amount and storage meter. Trigger
 * reuses the open dialog or opens a new one, then fills it through UpdateDisplay. UpdateDisplay
 * pauses the game, and CloseInstance resumes it before hiding the dialog. The dialog also closes
 * itself when the chat or quest list grows to full size.
 */
using UnityEngine;
using System;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.Util;
using Game.Core;
using UIManagement;


public class QuantityFacadeInfoUI : MonoBehaviour
{
    /// <summary>
    /// Serializable so that the typeColors entries can be filled in from the inspector.
    /// </summary>
    [Serializable]
    public struct TypeColor
    {
        public QuantityFacade.Type type;
        public Color mainColor;
        public Color previousColor;

    }

    public UISprite icon;
    public UILabel titleLabel;
    public UILabel textLabel;
    public UILabel numbersLabel;
    public SimpleClippedMeter clippedMeter;
    public GameObject storageCapacityLabel;
    public TypeColor[] typeColors;



    void Start()
    {

        // The listener added here is removed in OnDestroy, so the dispatcher does not call a
        // destroyed component.
        Common.ObjectManager.ObjectManagerHub.Instance.UIManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
    }


    void OnDestroy()
    {

        Common.ObjectManager.ObjectManagerHub.Instance.UIManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
    }

    public void UpdateDisplay(QuantityFacade quantity)
    {
        GameManager gameManager = GameManager.GetInstance();
        if (gameManager != null)
        {
            // This pause is undone by the Resume in CloseInstance.
            gameManager.Pause(false);
        }

        // The type name in lower case is the text key, so type Torches reads "torches" and
        // "quantity_facade_info_more_torches".
        string quantityTypeKey = quantity.QuantityType.ToString().ToLower();
        icon.spriteName = quantity.SpriteName;
        titleLabel.text = LocaUtil.GetText(quantityTypeKey);
        numbersLabel.text = GetNumberLabel(quantity);
        textLabel.text = LocaUtil.GetText("quantity_facade_info_more_" + quantityTypeKey);

        SetNumberFillWidth(quantity);

    }

    void SetNumberFillWidth(QuantityFacade quantity)
    {

        clippedMeter.maxValue = quantity.MaxStorage;


        // The fills and capacity label show only when storage is finite and typeColors has an
        // entry for the type; the meter still animates to the value either way.
        bool isLimitedStorage = quantity.MaxStorage < int.MaxValue ? SetColors(quantity.QuantityType) : false;
        clippedMeter.fill.enabled = isLimitedStorage;
        clippedMeter.fillPrevious.enabled = isLimitedStorage;


        clippedMeter.AnimateValueTo(quantity.ValueAsInt);
        storageCapacityLabel.SetActive(isLimitedStorage);

    }

    bool SetColors(QuantityFacade.Type type)
    {

        // The first entry that matches the type wins; no match returns false.
        foreach (TypeColor tc in typeColors)
        {
            if (tc.type == type)
            {
                clippedMeter.mainColor = tc.mainColor;
                clippedMeter.prevValueColor = tc.previousColor;
                return true;
            }
        }



        return false;
    }

    string GetNumberLabel(QuantityFacade quantity)
    {
        // int.MaxValue stands for unlimited storage, so only the amount is shown without a
        // maximum.
        if (quantity.MaxStorage != int.MaxValue)
        {
            return TextUtil.FormatNumber(Mathf.RoundToInt((float)quantity.ValueAsInt), quantity.MaxStorage);
        }
        else
        {
            return TextUtil.FormatNumber(Mathf.RoundToInt((float)quantity.ValueAsInt));
        }
    }


    public static void Trigger(QuantityFacade quantity, GameObject caller)
    {
        // open a quick view of the more info dialog, if it's not open already
        var quantityFacadeInfoUI = Common.ObjectManager.ObjectManagerHub.Instance.UIManager.GetDialog(DIALOG_TYPE.QUANTITY_FACADE_INFO);
        // An open dialog is reused rather than opened a second time.
        if (quantityFacadeInfoUI == null)
        {
            quantityFacadeInfoUI = Common.ObjectManager.ObjectManagerHub.Instance.UIManager.ShowWindow(DIALOG_TYPE.QUANTITY_FACADE_INFO, caller, true, string.Empty, false);
        }

        QuantityFacadeInfoUI qii = quantityFacadeInfoUI.GetComponent<QuantityFacadeInfoUI>();

        qii.UpdateDisplay(quantity);

    }

    void OnDialogEvent(DialogEvent e)
    {


        if ((e.DialogType == DIALOG_TYPE.CHAT_DIALOG || e.DialogType == DIALOG_TYPE.QUEST_LIST) && e.EventType == DialogEventType.FullSize)
        {
            Close();
        }

    }

    public void Close()
    {
        CloseInstance();

    }


    /// <summary>
    /// Static, so the dialog can be closed by its type without a reference to the component.
    /// </summary>
    public static void CloseInstance()
    {

        //HACK HACK HACK to reset time scale
        GameManager gameManager = GameManager.GetInstance();
        if (gameManager != null)
        {
            gameManager.Resume(false,false);
        }



        Common.ObjectManager.ObjectManagerHub.Instance.UIManager.HideWindow(DIALOG_TYPE.QUANTITY_FACADE_INFO, "");

    }
}
