/*
 * Ties the cube vault to its building as its CUBE_VAULT component, announces it when attached and
 * names the dialog it opens.
 */
using Common.EventManagement;

namespace Village.Buildings
{
    /// <summary>
    /// The vault that stores and converts the player's cubelets.
    /// </summary>
    public class CubeVault : BuildingComponent
    {
        public CubeVault(Building building) : base(BUILDING_COMPONENT_TYPE.CUBE_VAULT, building)
        {
        }

        public override void Attach(BuildingManager manager)
        {
            // Attach only raises this event on the manager's dispatcher, so whoever listens for
            // BuildingComponentEvent<CubeVault> there learns of the vault.
            manager.RaiseEvent(new BuildingComponentEvent<CubeVault>(this));
        }

        public override DIALOG_TYPE GetDialogType()
        {
            return DIALOG_TYPE.CUBE_VAULT_DIALOG;
        }
    }
}
