using Common.Type;

using Newtonsoft.Json.Linq;

namespace Common.Material
{
	/// <summary>
	/// Something the player creates or upgrades by paying materials (a building level, a trait
	/// path step, a crafted or upgraded item). SendUpgradeRequest asks the server; its answer goes
	/// through ServerMatrixResponseParser: an answer TryParseResponse accepts is applied by Execute,
	/// any other one ends in OnUpgradeFailed.
	/// </summary>
	public abstract class CreateableFromMaterial : TypeBase
	{
		/// <summary>
		/// The price of the next creation; subclasses fill it.
		/// </summary>
		protected MaterialCost materials = new MaterialCost();

		/// <summary>
		/// Told once when the running creation ends; set by CreateUtil.
		/// </summary>
		private CreateFinished createFinished;

		/// <summary>
		/// The next creation's end (Execute: true, OnUpgradeFailed: false) is told to onFinished.
		/// </summary>
		public void SetCreateFinished(CreateFinished onFinished)
		{
			createFinished = onFinished;
		}

		/// <summary>
		/// The price of the next creation, for the inventory that checks it out.
		/// </summary>
		public MaterialCost GetMaterialCost()
		{
			return materials;
		}

		public abstract void SendUpgradeRequest();

		public virtual bool CanUpgrade()
		{
			return true;
		}

		/// <summary>
		/// Reads the server's answer; false means the creation failed.
		/// </summary>
		public abstract bool TryParseResponse(JObject data);

		public virtual void Execute()
		{
			Finish(true);
		}

		public virtual void OnUpgradeFailed()
		{
			Finish(false);
		}

		public virtual void ResetState()
		{
		}

		private void Finish(bool success)
		{
			CreateFinished onFinished = createFinished;
			createFinished = null;
			if (onFinished != null)
			{
				onFinished(success);
			}
		}

		/// <summary>
		/// The server callback of SendUpgradeRequest.
		/// </summary>
		protected void ServerMatrixResponseParser(JObject response)
		{
			if (TryParseResponse(response))
			{
				Execute();
			}
			else
			{
				OnUpgradeFailed();
			}
		}
	}
}
