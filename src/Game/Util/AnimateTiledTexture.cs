/*
 * Plays the sheet by moving the material's texture offset over a grid of cells: Play resets the
 * clock and shows frame 0 at once, Update derives the frame from elapsed time and ends the run at
 * NumFrames, and ShowFrame skips a frame that is already shown.
 */
using System;
using UnityEngine;

namespace Game.Util
{
	/// <summary>
	/// Plays a sprite sheet of _columns x _rows frames on the object's material at
	/// _framesPerSecond, once; when the last frame has shown, the registered callbacks get the
	/// object.
	/// </summary>
	public class AnimateTiledTexture : MonoBehaviour
	{
		public int _columns = 2;
		public int _rows = 2;
		public float _framesPerSecond = 10f;

		private Action<GameObject> onComplete;
		private bool playing;
		private float playTime;
		/// <summary>
		/// -1 stands for no frame yet, so the first ShowFrame after Play always draws.
		/// </summary>
		private int shownFrame = -1;

		public int NumFrames
		{
			get { return _columns * _rows; }
		}

		public void RegisterCallback(Action<GameObject> callback)
		{
			onComplete += callback;
		}

		public void UnRegisterCallback(Action<GameObject> callback)
		{
			onComplete -= callback;
		}

		public void Play()
		{
			playing = true;
			playTime = 0;
			shownFrame = -1;
			ShowFrame(0);
		}

		public void Stop()
		{
			playing = false;
		}

		private void Update()
		{
			if (!playing)
			{
				return;
			}
			playTime += Time.deltaTime;
			// Taken from total elapsed time, not counted per Update, so slow updates skip frames
			// instead of slowing the animation: at 10 fps, 0.25 s gives frame 2.
			int frame = Mathf.FloorToInt(playTime * _framesPerSecond);
			if (frame >= NumFrames)
			{
				// A 2x2 sheet at 10 fps ends on the first Update at or past 0.4 s; the last frame
				// stays shown and the callbacks run once.
				playing = false;
				if (onComplete != null)
				{
					onComplete(gameObject);
				}
				return;
			}
			ShowFrame(frame);
		}

		private void ShowFrame(int frame)
		{
			Renderer ownRenderer = GetComponent<Renderer>();
			if (frame == shownFrame || ownRenderer == null || ownRenderer.sharedMaterial == null)
			{
				return;
			}
			shownFrame = frame;
			Vector2 size = new Vector2(1f / _columns, 1f / _rows);
			// Reading material rather than sharedMaterial gives this renderer its own copy, so
			// other objects using the same material keep their look.
			ownRenderer.material.mainTextureScale = size;
			// Rows count from the top because texture v grows upward: in a 2x2 sheet, frame 3 is
			// column 1 and row 1, giving offset (0.5, 0).
			ownRenderer.material.mainTextureOffset = new Vector2((frame % _columns) * size.x, 1f - size.y - (frame / _columns) * size.y);
		}
	}
}
