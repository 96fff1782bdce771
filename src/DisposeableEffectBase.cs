using UnityEngine;

/// <summary>
/// An effect object that takes itself away once it is done: each effect says how (Dispose).
/// It is in use from Awake on.
/// </summary>
public abstract class DisposeableEffectBase : MonoBehaviour
{
	protected bool isInUse;

	protected bool isDisposed;

	protected virtual void Awake()
	{
		isInUse = true;
		isDisposed = false;
	}

	protected abstract void Dispose();
}
