/*
 * Acts as a temporary drag proxy for a skill, dragged either from a list (no receiver) or out of a
 * slot (sRec). Initialize activates it at the last touch point and starts the drag right away, and
 * it deactivates itself when the drag ends. Dropping it can clear the origin slot, swap two slots
 * of the same type, or assign the skill to a matching slot the build view model accepts; otherwise
 * a popup explains the refusal.
 */
namespace Common.UI
{
    using Common.UI.Dialogs;
    using Common.Util;
    using Game.Skill;
    using UnityEngine;

    public class DraggableSkill : UIDragDropItem
    {
        private SkillDescription msdSkill;
        private SkillReceiver sRec;
        public UISprite icon;
        public UILabel label;

        protected override void OnDragDropRelease(GameObject surface)
        {
            HeroOverviewViewModel component = UIExtension.GetRootUIObject(this).GetComponent<HeroOverviewViewModel>();
            SkillReceiver receiver = surface != null ? surface.GetComponent<SkillReceiver>() : null;
            SkillReference reference = surface != null ? surface.GetComponent<SkillReference>() : null;
            // Dropping a slotted skill on a SkillReference that is not a receiver clears the slot
            // it came from.
            if (((this.sRec != null) && (reference != null)) && (receiver == null))
            {
                this.sRec.ResetSkill();
            }
            else if (((this.sRec != null) && (receiver != null)) && (this.sRec.GetSkillType() == receiver.GetSkillType()))
            {
                if (receiver.GetSkill() != null)
                {
                    this.sRec.SetSkill(receiver.GetSkill());
                }
                else
                {
                    this.sRec.ResetSkill();
                }
                receiver.SetSkill(this.msdSkill);
            }
            else if ((receiver != null) && ((receiver.GetSkillType() == this.msdSkill.type) && (component != null)) && component.buildVM.CanAssignSkill(this.msdSkill))
            {
                receiver.SetSkill(this.msdSkill);
            }
            else if (receiver != null)
            {
                // A type mismatch shows the second generic popup; a matching type refused by the
                // build shows the first.
                if (receiver.GetSkillType() != this.msdSkill.type)
                {
                    SkillUtil.ShowGenericPopupSecond();
                }
                else if (!component.buildVM.CanAssignSkill(this.msdSkill))
                {
                    SkillUtil.ShowGenericPopupFirst();
                }
            }
            // The base handler runs for every outcome, including a drop on nothing.
            base.OnDragDropRelease(surface);
        }

        protected override void OnDragDropEnd()
        {
            base.gameObject.SetActive(false);
        }

        public void Initialize(SkillDescription skill, SkillReceiver receiver = null)
        {
            base.gameObject.SetActive(true);
            // The proxy is placed at the last hit point and set as the current touch's dragged
            // object, so the ongoing press keeps dragging it.
            base.transform.position = UICamera.lastHit.point;
            UICamera.currentTouch.dragged = base.gameObject;
            this.msdSkill = skill;
            this.sRec = receiver;
            this.icon.spriteName = skill.GetIcon();
            this.label.text = LocaUtil.GetText(skill.GetIcon());
            this.isDragging = true;
            // Start and OnDragDropStart are called by hand because the object has only just been
            // activated mid-touch.
            this.Start();
            this.OnDragDropStart();
        }
    }
}
