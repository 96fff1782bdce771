/*
 * Contract for types that report a numeric id and a name.
 */
using System;

namespace Common.Type
{
	public interface IType
	{
		int GetTypeId();
		string GetTypeName();
	}
}
