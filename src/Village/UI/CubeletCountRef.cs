/*
 * Shows one cubelet count either as a background colour, icon and number, or as a grey unknown
 * placeholder. SetData and Reset choose between the two displays, and GetInfoText builds localized
 * info text from the same stored cubelet.
 */
using UnityEngine;
using Common.UI.Dialogs;
using Common.Util;

using Common.Material;

using Common.Info;

namespace Village.UI
{
    public class CubeletCountRef : MonoBehaviour, IInfo
    {
        public UISprite bg;
        public UISprite icon;
        public UILabel amount;
        Cubelet cubeletCount;

        public void SetData(Cubelet c)
        {            
            cubeletCount = c;
            // An amount of zero or less shows the placeholder, but the cubelet is still kept for
            // GetInfoText.
            SetState(c.amount > 0 ? State.available: State.unavailable);
        }

        public void Reset()
        {
            cubeletCount = null;
            SetState(State.unavailable);
        }

        enum State { available = 0, unavailable = 1 };
        void SetState(State state)
        {
            switch (state)
            {
                case State.available:
                    SetAvailableState();
                    break;
                case State.unavailable:
                    SetUnavailableState();
                    break;
            }
        }

        void SetAvailableState()
        {
            // bg is optional in both states, while icon and amount must be assigned.
            if (bg != null)
            {
                bg.color = CubeletsUtil.GetPrimaryColor (cubeletCount.id);
            }
            icon.spriteName = CubeletsUtil.GetCubeletSpritePath(cubeletCount.id);
            amount.text = TextUtil.FormatInteger (cubeletCount.amount);
        }

        void SetUnavailableState()
        {
            if (bg != null) {
                bg.color = Color.grey;
            }
            icon.spriteName = "cube_Unknown";
            amount.text = "???";
        }
			
		public InfoData GetInfoText ()
		{
            // Reads cubeletCount, so SetData must have been called since the last Reset. The
            // spacer strings and the formatted amount come before the localized cubelet name.
            var textID = LocaKeys.INFO_DUNGEON_CUBELET;
            var parameter = new string[] { "     ", TextUtil.FormatInteger(cubeletCount.amount), "   ",
                LocaUtil.Localize(CubeletsUtil.BuildCubeletKeyName(cubeletCount.id)) };

			return new InfoData (LocaUtil.Localize(textID, parameter));
		}
    }
}
