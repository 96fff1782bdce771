// Stand-in for Unity's platform services (Unity engine): SystemInfo reports a plain desktop, an AssetBundle reads its assets from the Resources/ folder, and the Android bridge classes answer every call with a default value (the platform is never Android here).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string uniqueId;

		public static string deviceModel
		{
			get { return "Desktop"; }
		}

		/// <summary>The same for every run on one machine.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (uniqueId == null)
				{
					using (SHA1 sha = SHA1.Create())
					{
						byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
						uniqueId = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
					}
				}
				return uniqueId;
			}
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}

		public static int graphicsMemorySize
		{
			get { return 1024; }
		}

		public static int graphicsShaderLevel
		{
			get { return 30; }
		}

		public static int graphicsPixelFillrate
		{
			get { return -1; }
		}
	}

	/// <summary>A bundle stands for the Resources/ folder: its assets are loaded by name from there.</summary>
	public class AssetBundle : Object
	{
		bool unloaded;

		public AssetBundle()
		{
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return new AssetBundle { name = path };
		}

		public static AssetBundle CreateFromFile(string path)
		{
			return LoadFromFile(path);
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			if (unloaded)
			{
				Debug.LogError("AssetBundle " + this.name + " has been unloaded.");
				return null;
			}
			return Resources.Load(name, type);
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
		}

		internal string ClassName { get; }

		public void Call(string methodName, params object[] args)
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return default(T);
		}

		public T Get<T>(string fieldName)
		{
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
