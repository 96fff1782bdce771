namespace Common.UI.Elements
{
    using Common.ObjectManager;
    using UnityEngine;

	/// <summary>
	/// Keeps slave drawn at master.depth + offset.
	/// </summary>
	public class DepthOffset : MonoBehaviour
    {
		public UIWidget master;
		public UIWidget slave;
		public int offset;
		public bool childrenToo;

		void Awake()
		{
			Init();
		}

		public void Init()
		{
			if (master != null)
			{
				if (slave != null)
				{
					int depthOffset = slave.depth; // where it was at creation 
					slave.depth = master.depth + offset;
					if (childrenToo)
					{
						UISprite[] dd = slave.GetComponentsInChildren<UISprite>(true);
						foreach(UISprite d in dd)
						{
							if (d == slave) continue;
							// Child sprites keep their spacing from the slave's original depth.
							// For example, slave 5, child 7, master 20 and offset 1 give slave 21
							// and child 23.
							int depthDiff = d.depth - depthOffset; // need d since it moved when we moved the slave
							d.depth = master.depth + depthDiff + offset;
						}
					}
				}
			}
		}
	}
}
