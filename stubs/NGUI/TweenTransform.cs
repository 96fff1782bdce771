// Working replacement for NGUI's TweenTransform (Unity UI plug-in): tweens position, rotation and scale from one transform to another (or from where the object was).
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;

	public Transform to;

	public bool parentWhenFinished;

	bool mCaptured;

	Vector3 mPos;

	Quaternion mRot;

	Vector3 mScale;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null)
		{
			return;
		}
		Transform t = transform;
		if (!mCaptured)
		{
			mCaptured = true;
			mPos = t.position;
			mRot = t.rotation;
			mScale = t.localScale;
		}
		if (from != null)
		{
			t.position = from.position * (1f - factor) + to.position * factor;
			t.localScale = from.localScale * (1f - factor) + to.localScale * factor;
			t.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
		}
		else
		{
			t.position = mPos * (1f - factor) + to.position * factor;
			t.localScale = mScale * (1f - factor) + to.localScale * factor;
			t.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
		}
		if (parentWhenFinished && isFinished)
		{
			t.parent = to;
		}
	}
}
