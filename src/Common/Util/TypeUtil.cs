using UnityEngine; 
using Common.Type;
using Common.Util;


namespace Common.Util{
	public static class TypeUtil {
		
		/// <summary>
		/// The name uses the full localized string and the description the short one, both keyed by
		/// T().
		/// </summary>
		public static string GetLocalizedTypeName(this Common.Type.IType a){ 
			return LocaUtil.LocalizedString( a.T() );
		}


		public static string GetLocalizedTypeDescription(this Common.Type.IType a){ 
			return LocaUtil.ShortLocalizedString( a.T() );
		}

	}
}
