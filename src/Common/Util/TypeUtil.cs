/*
 * Extensions that localize an IType: the type name is the text key, and that name plus DescSuffix
 * keys its description.
 */
using UnityEngine; 
using Common.Type;
using Common.Util;


namespace Common.Util{
	public static class TypeUtil {
		
		public static string GetLocalizedTypeName(this Common.Type.IType a){ 
			return LocaUtil.GetText( a.GetTypeName() );
		}


		public static string GetLocalizedTypeDescription(this Common.Type.IType a){ 
			return LocaUtil.GetText(a.GetTypeName() + LocaUtil.DescSuffix);
		}

	}
}
