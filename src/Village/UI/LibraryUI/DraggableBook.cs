/*
 * Makes a library book draggable: it records its resting pose in Awake, flattens and scales toward
 * unit size while dragged, shakes while over a locked skill slot, and returns to its place on
 * release. OnDragDropMove records the lockable slot under the pointer, Update reads it every
 * frame, and OnDragDropRelease offers that slot an unlock and then clears it.
 */
using System;
using UnityEngine;
using Village.UI.LibraryUI;

namespace Village.UI.LibraryUI
{
	public class DraggableBook : UIDragDropItem
	{
		/// <summary>
		/// Resting pose captured in Awake; release, drag end and disable put the book back into it.
		/// </summary>
		private Vector3 startRot;
		private Vector3 startScale;
		/// <summary>
		/// Drag progress from 0 to 1. Update adds 4 per second, so at 60 fps each frame adds about
		/// 0.067 and the book is fully flattened after 0.25 s, because both Lerp calls clamp t
		/// above 1.
		/// </summary>
		private float lerp;
		/// <summary>
		/// Lockable slot under the pointer during the current drag, or null; set on each move and
		/// cleared on release.
		/// </summary>
		private LockableLibrarySkillReference lockSkill;
		private Vector3 startPos = Vector3.zero;

		public DraggableBook()
		{
		}

		/// <summary>
		/// Must run before any drag so that the captured pose is the layout pose and not a mid-drag
		/// one.
		/// </summary>
		private void Awake()
		{
			this.startPos = base.transform.localPosition;
			this.startRot = base.transform.localEulerAngles;
			this.startScale = base.transform.localScale;
		}

		protected override void StartDragging()
		{
			base.StartDragging();
		}

		protected override void OnDragDropEnd()
		{
			base.gameObject.transform.localPosition = this.startPos;
			base.gameObject.transform.localScale = this.startScale;
			base.OnDragDropEnd();
		}

		protected override void OnDragDropRelease(GameObject surface)
		{
			base.transform.localEulerAngles = this.startRot;
			base.transform.localPosition = this.startPos;
			// A drop on a slot that is still locked triggers an unlock attempt; a drop anywhere
			// else, or on an unlocked slot, only returns the book to its place.
			LockableLibrarySkillReference component = surface != null ? surface.GetComponent<LockableLibrarySkillReference>() : null;
			if (component != null && !component.IsUnlocked() && !component.TryToUnlock())
			{
				base.transform.localPosition = this.startPos;
			}
			this.lockSkill = null;
			base.OnDragDropRelease(surface);
		}

		protected override void OnDragDropMove(Vector2 delta)
		{
			// Read again on every move, so the shake in Update stops as soon as the pointer leaves
			// a locked slot.
			this.lockSkill = UICamera.hoveredObject != null ? UICamera.hoveredObject.GetComponent<LockableLibrarySkillReference>() : null;
			base.OnDragDropMove(delta);
		}

		protected override void Update()
		{
			// Three cases. An idle book keeps its resting x and y rotation with a random z tilt
			// and resets its drag progress. A book over a locked slot jitters around zero
			// rotation. Any other dragged book eases toward no rotation and unit scale.
			if (!base.isDragging)
			{
				base.gameObject.transform.localEulerAngles = new Vector3(this.startRot.x, this.startRot.y, UnityEngine.Random.Range(-0.19634955f, 0.19634955f) * 10f);
				this.lerp = 0f;
			}
			else if (this.lockSkill != null && !this.lockSkill.IsUnlocked())
			{
				base.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-0.19634955f, 0.19634955f) * 10f);
			}
			else
			{
				this.lerp += Time.deltaTime * 4f;
				base.transform.localRotation = Quaternion.Lerp(Quaternion.Euler(this.startRot), Quaternion.Euler(Vector3.zero), this.lerp);
				base.transform.localScale = Vector3.Lerp(this.startScale, Vector2.one, this.lerp);
			}
			base.Update();
		}

		private void OnEnable()
		{
			// Needs a UIWidget on the same object. An enabled book is fully opaque; a disabled one
			// is dimmed to a quarter and put back in its resting pose.
			base.gameObject.GetComponent<UIWidget>().alpha = 1f;
		}

		private void OnDisable()
		{
			base.gameObject.GetComponent<UIWidget>().alpha = 0.25f;
			base.transform.localEulerAngles = this.startRot;
			base.transform.localPosition = this.startPos;
		}
	}
}
