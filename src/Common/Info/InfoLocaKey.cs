/*
 * Unity component that supplies info text by localizing its inspector-set key through
 * LocaUtil.GetText.
 */
using Common.UI.Dialogs;
using UnityEngine;
namespace Common.Info
{
    public class InfoLocaKey : MonoBehaviour, IInfo
    {
        public string locaKey;
        public InfoData GetInfoText()
        {
            return new InfoData(Util.LocaUtil.GetText(locaKey));
        }
    }
}
