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

		/// <summary>
		/// The path's panel: once the path holds the upgrades its special trait needs, its unlock
		/// button shows the special trait earned.
		/// </summary>
		public TraitReference traitReference;

		/// <summary>
		/// The special traits of the path shown.
		/// </summary>
		public SpecialTraitsScrollView specialTraits;

		/// <summary>
		/// The tab shown first, once the dialog holds its family tree.
		/// </summary>
		public TraitPathReference firstPath;

		public override void InitViewModel()
		{
			firstPath.gameObject.SetActive(true);
		}

		/// <summary>
		/// The path's view starts with the tree it listens to.
		/// </summary>
		public void SetPath(int pathId)
		{
			FamilyTree tree = UIExtension.GetRootUIObject(this).GetComponent<FamilyTreeData>().GetData();
			visualTraitPath.tree = tree;
			visualTraitPath.gameObject.SetActive(true);
			visualTraitPath.SetTrait(tree.FindFirstPathById(pathId));
			TraitPath path = tree.FindFirstPathById(pathId);
			traitReference.SetTrait(path, tree, () => traitReference.SetSpecialTrait(path.GetSpecialTraits().FindLast(trait => trait.IsUnlocked())));
			specialTraits.Set(tree.GetSpecialTraits(pathId), tree);
		}
	}
}
