// Stand-in for Unity Test Tools' integration test component (UnityTest.TestComponent): marks a test object, runs nothing.
using UnityEngine;

namespace UnityTest
{
	public class TestComponent : MonoBehaviour
	{
	}
}
