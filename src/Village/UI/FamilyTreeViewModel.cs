using Common.UI.Manager;
using Village.Familytree;

namespace Village.UI
{
	/// <summary>
	/// The family tree dialog. It shows one trait path at a time; the path tabs
	/// (TraitPathReference) switch it.
	/// </summary>
	public class FamilyTreeViewModel : ViewModel
	{
		public VisualTraitPath visualTraitPath;

		public void SetPath(int pathId)
		{
			FamilyTree tree = UIExtension.GetRootUIObject(this).GetComponent<FamilyTreeData>().GetData();
			visualTraitPath.SetTrait(tree.FindFirstPathById(pathId));
		}
	}
}
