using Newtonsoft.Json.Linq;

namespace Common.Material
{
    /// <summary>
    /// Receives true when creation succeeded.
    /// </summary>
    public delegate void CreateFinished(bool success);

    /// <summary>
    /// Contract for an object that builds a material, animates it and sends it to the backpack.
    /// </summary>
    public interface ICreateable
    {
        /// <summary>
        /// Create a new sellable material.
        /// </summary>
        /// <param name="callBack">CreateFinished callback when it is done.</param>
        /// <returns>True if the OpenBox sound should play</returns>
        bool CreateMaterial(CreateFinished callBack);

        /// <summary>
        /// Prepares the animation used when the material is created.
        /// </summary>
        void InitAnimation();
		
		/// <summary>
		/// Plays the open box sound; CreateMaterial's return value tells whether it should.
		/// </summary>
		void PlayOpenBoxSound();

        /// <summary>
        /// Create the material from json.
        /// </summary>
        /// <param name="json">The json.</param>
        void ProcessJson(JObject json);  

		//create the material from json
		bool DoCreate (JObject json);

		//Animate to the backpack
		void PlayGoToBackpack ();
        
    }

}
