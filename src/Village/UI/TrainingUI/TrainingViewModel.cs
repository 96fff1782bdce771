/*
 * Runs a training screen where the active hero trains with a partner hero loaded from the server:
 * the player picks a partner, then a trait, then confirms to send the training request. The
 * private State value drives the screen, and SetState shows only the GameObjects listed for the
 * current state. Partner and trait picks come in through the global SelectedUIEvent, which
 * InitViewModel subscribes to and OnDestroy unsubscribes from. _partnerData and selectedTrait hold
 * the current choice; both are cleared when partners are reloaded, and GetServerParams reads them
 * when training is sent.
 */
using Common.EventManagement;
using Common.Hero;
using Common.ObjectManager;
using Common.UI;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.UI.NGUI.List;
using Common.Util;
using Newtonsoft.Json.Linq;
using Server;
using System.Collections.Generic;
using UIManagement;
using UnityEngine;
using Village.Util;

namespace Village.UI.TrainingUI
{
    public class TrainingViewModel : ViewModel, IHistory
    {
        /// <summary>
        /// Steps of the screen; each value except NoPartners has its own list of elements to show.
        /// </summary>
        private enum State
        {
            NoPartners,
            NoPartnerSelected,
            PartnerSelected,
            NoTraitSelected,
            TraitSelected
        }

        /// <summary>
        /// -1 means no trait is chosen; otherwise it holds the id taken from a HeroTraitRef.
        /// </summary>
        public int selectedTrait;
        public List<HeroTraitRef> traitRefs;
        public HeroDisplay playerHero;
        public HeroDisplay partnerHero;
        public GenericList partnerList;
        public UIButton confirmButton;
        public UILabel confirmButtonLabel;
        public UIButton addFriendButton;
        public GameObject addFriendContainer;
        public UILabel addFriendText;

        private PartnerData _partnerData;
        /// <summary>
        /// Keyed by hero id and player id joined with "|"; UpdatePartnerFromEntry looks up a list
        /// entry's "id" metadata here.
        /// </summary>
        private Dictionary<string, PartnerData> _partners = new Dictionary<string, PartnerData>();
        private Hero _partner;

        private LoadTrainingPartners _loadTrainingPartners;

        private State _state;

        /// <summary>
        /// SetState only deactivates objects in this list, so an element left out of it is never
        /// hidden by a state change.
        /// </summary>
        public List<GameObject> allElements;
        public List<GameObject> noPartnerElements;
        public List<GameObject> noPartnerSelectedElements;
        public List<GameObject> partnerSelectedElements;
        public List<GameObject> noTraitSelectedElements;
        public List<GameObject> traitSelectedElements;

        public override void InitViewModel()
        {
            EventDelegate _buttonDelegate = EventDelegate.Add(confirmButton.onClick, OnButtonClick);
            EventDelegate _addFriendDelegate = EventDelegate.Add(addFriendButton.onClick, AddFriend);

            // OnLoad receives the partner list each time Request is called.
            _loadTrainingPartners = new LoadTrainingPartners(OnLoad);

            // UpdatePartner runs while _partnerData is still null, so the partner display is
            // cleared before partners are requested.
            UpdateCurrentHero();
            UpdatePartner();
            partnerList.SetHeaderData(TrainingUtil.GetDefaultListEntry());
            FindTrainingPartners();
            Events.Instance.AddListener<SelectedUIEvent>(OnSelectedUIElement);
        }

        private void SetState(State state)
        {
            _state = state;

            List<GameObject> allowed = new List<GameObject>();

            switch (_state)
            {
                case State.NoPartners:
                    // While a training request runs the partners are still listed: nothing shows.
                    if (partnerList.GetEntryCount() == 0)
                        allowed = noPartnerElements;
                    break;
                case State.NoPartnerSelected:
                    allowed = noPartnerSelectedElements;
                    break;
                case State.PartnerSelected:
                    SetInfo(new InfoData(LocaUtil.GetText("training_select_stat")));

                    confirmButtonLabel.text = LocaUtil.GetText(LocaKeys.TRAINING_TRAIN);

                    allowed = partnerSelectedElements;
                    break;
                case State.NoTraitSelected:
                    SetInfo(new InfoData(LocaUtil.GetText("training_select_bonus")));

                    allowed = noTraitSelectedElements;
                    break;
                case State.TraitSelected:
                    confirmButtonLabel.text = LocaUtil.GetText("txt_continue");
                    allowed = traitSelectedElements;
                    break;
            }

            // Hides everything outside the allowed list first, then activates the allowed objects,
            // so an object shared by several states ends up visible.
            foreach (GameObject obj in allElements)
            {
                if (!allowed.Contains(obj))
                    obj.SetActive(false);
            }


            GameObjectUtil.SetActive(true, allowed.ToArray());
        }

        /// <summary>
        /// The confirm button has two steps: from PartnerSelected it moves to trait choice, and
        /// from TraitSelected it trains; other states ignore the click.
        /// </summary>
        private void OnButtonClick()
        {
            switch (_state)
            {
                case State.PartnerSelected:
                    SetState(State.NoTraitSelected);
                    break;
                case State.TraitSelected:

                    // The state changes before the request goes out; the list still has entries,
                    // so every state element is hidden while training runs.
                    SetState(State.NoPartners);

                    TrainHero();
                    break;
            }
        }

        private void UpdateCurrentHero()
        {
            playerHero.SetHero(ObjectManagerHub.Instance.HeroManager.GetActiveHero());
        }

        private void UpdatePartner()
        {
            selectedTrait = -1;

            if (_partnerData != null)
            {
                partnerHero.SetHero(new Hero(_partnerData.heroData));

                // traitRefs are filled slot by slot from the partner's traits; a slot past the end
                // of the traits array gets -1.
                int trait = 0;

                bool isFirstMissing = true;

                foreach (HeroTraitRef heroTraitRef in traitRefs)
                {
                    int missingTrait = trait < _partnerData.traits.Length ? _partnerData.traits[trait] : 
                        -1;

                    // The third argument is true for real traits and for the first empty slot
                    // only. With two traits and four slots the flags are true, true, true, false.
                    // The level passed is the active hero's level plus one.
                    heroTraitRef.SetData(ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetLevel() + 
                        1, missingTrait, (missingTrait != -1 || (isFirstMissing && missingTrait == -1)));
                    if (isFirstMissing && missingTrait == -1)
                        isFirstMissing = false;

                    trait++;
                }
            }
            else
            {
                partnerHero.SetHero(null);
            }

            // The add-friend prompt only shows for a selected partner who is not already a friend.
            addFriendContainer.SetActive(_partnerData != null && 
                !ObjectManagerHub.Instance.FriendManager.IsFriend(_partnerData.playerId));

            // The container is active only when _partnerData is set, so reading playerName here
            // cannot hit a null partner.
            if (addFriendContainer.activeSelf)
                addFriendText.text = LocaUtil.GetText("training_add_partner", new string[] { 
                    "PLAYER", _partnerData.playerName });

            SetState(_partnerData == null ? State.NoPartners : State.PartnerSelected);
        }

        private void FindTrainingPartners()
        {
            SetState(State.NoPartners);
            _partnerData = null;

            selectedTrait = -1;

            _loadTrainingPartners.Request();
        }

        /// <summary>
        /// The list and the lookup table are rebuilt together. An empty result leaves the screen in
        /// NoPartners.
        /// </summary>
        private void OnLoad(List<PartnerData> list)
        {
            partnerList.SetData(TrainingUtil.ConvertPartnerDataToListEntry(list));

            _partners.Clear();
            foreach (PartnerData partnerData in list)
            {
                _partners[partnerData.heroData.id.ToString() + "|" + partnerData.playerId] = partnerData;
            }

            if (_partners.Count > 0)
            {
                SetState(State.NoPartnerSelected);
                // NoPartnerSelected is set before the first entry is selected.
                partnerList.SelectIndex(0);
            }
        }

        private void OnSelectedUIElement(SelectedUIEvent e)
        {
            switch (e.EventType)
            {
                case UI_ELEMENT_TYPE.HERO_TRAIT:
                    UpdateTrait(e.SelectedGameObject);
                    break;
                case UI_ELEMENT_TYPE.TRAINING_PARTNER:
                    UpdatePartnerFromEntry(e.SelectedGameObject);
                    break;
            }
        }

        /// <summary>
        /// If the object has no HeroTraitRef, or its trait is not active, the screen returns to
        /// NoTraitSelected. selectedTrait keeps its earlier value in that case.
        /// </summary>
        private void UpdateTrait(GameObject go)
        {
            HeroTraitRef traitRef = go.GetComponent<HeroTraitRef>();

            if (traitRef != null)
            {
                if (traitRef.HasActiveTrait())
                {
                    selectedTrait = traitRef.GetTraitId();
                    SetState(State.TraitSelected);
                    return;
                }
            }
            SetState(State.NoTraitSelected);
        }

        private void UpdatePartnerFromEntry(GameObject go)
        {
            ListEntry entry = go.GetComponent<ListEntry>();
            if (entry != null)
            {
                // The indexer throws KeyNotFoundException if the metadata does not match a key
                // built in OnLoad.
                _partnerData = _partners[entry.GetMetaData("id")];

                UpdatePartner();
            }
        }

        private void AddFriend()
        {
            if (_partnerData != null)
            {
                ObjectManagerHub.Instance.FriendManager.Add(_partnerData.playerId);
            }
        }

        #region Local Training
        /// <summary>
        /// Does nothing without a selected partner; the server answer goes to OnTrainedHero.
        /// </summary>
        public void TrainHero()
        {
            if (_partnerData != null)
            {
                Request r = GameServer.Send(ServerKeys.HERO_TRAIN, GetServerParams(), OnTrainedHero);
            }
        }

        /// <summary>
        /// Only an OK status is handled. On any other status the screen stays in NoPartners with
        /// its elements hidden.
        /// </summary>
        private void OnTrainedHero(JObject serverResponse)
        {
            if (serverResponse[ServerKeys.STATUS].ToString() == ServerKeys.OK)
            {
                _partnerData = null;
                HeroData data = serverResponse[ServerKeys.HERO].ToObject<HeroData>(JSONUtil.Settings);

                // The trained hero data is appended to the active hero before the acquired-hero
                // popup is shown.
                ObjectManagerHub.Instance.HeroManager.GetActiveHero().AppendHero(data, true);

                HeroUtil.ShowAcquiredHeroPopup(new AquiredHeroData(data, "trained"));

                // Resets every trait slot to level 0, no trait and a false flag.
                foreach (HeroTraitRef traitRef in traitRefs)
                {
                    traitRef.SetData(0, -1, false);
                }

                if (this != null)
                    UIExtension.CloseDialogForObject(this, string.Empty);
            }
        }

        /// <summary>
        /// Needs a non-null _partnerData. The active hero's id is sent under the ITEMS key, and
        /// selectedTrait is sent as it stands.
        /// </summary>
        private JObject GetServerParams()
        {
            return new JObject 
            {
                { ServerKeys.ITEMS, ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetID() },
                { ServerKeys.TRAIT_ID, selectedTrait },
                { ServerKeys.PLAYER_ID, _partnerData.playerId },
                { ServerKeys.HERO_ID, _partnerData.heroData.id }
            };
        }
        #endregion

        /// <summary>
        /// Back goes from either trait step to partner choice; from any other state it closes the
        /// dialog.
        /// </summary>
        public void OnHistoryBack()
        {
            if (_state == State.TraitSelected || _state == State.NoTraitSelected)
            {
                SetState(State.PartnerSelected);
            }
            else
            {
                UIExtension.CloseDialogForObject(this, string.Empty);
            }
        }

        /// <summary>
        /// Removes the listener added in InitViewModel, so events stop reaching this destroyed view
        /// model.
        /// </summary>
        void OnDestroy()
        {
            Events.Instance.RemoveListener<SelectedUIEvent>(OnSelectedUIElement);
        } 
    }
}
