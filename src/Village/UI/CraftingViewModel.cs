using UnityEngine;
using System.Collections.Generic;
using Common.EventManagement;
using Common.UI.Manager;
using Common.UI.Elements;
using Common.Item;
using Common.Material;
using Village.Crafting;

namespace Village.UI
{
    /// <summary>
    /// View model for Crafting.
    /// </summary>
    public class CraftingViewModel : ViewModel, UIManagement.IHistory
    {
        // Event

        /// <summary>
        /// The state changed. Called through SetState.
        /// </summary>
        public delegate void StateChanged(CraftingState newState);
        /// <summary>
        /// Event triggered when the state changes.
        /// </summary>
        public StateChanged onStateChanged;

        // UI Variables

        /// <summary>
        /// The price label.
        /// </summary>
        public UILabel priceLabel;
        /// <summary>
        /// The price icon.
        /// </summary>
        public UISprite priceIcon;
        /// <summary>
        /// The crafting button.
        /// </summary>
        public UIButton craftingButton;
        /// <summary>
        /// The attributes's display.
        /// </summary>
        public UniqueItemAttributes attributesDisplay;
        /// <summary>
        /// The forge controller.
        /// </summary>
        public ForgeController forgeController;
        /// <summary>
        /// The result label.
        /// </summary>
        public UILabel resultLabel;
        /// <summary>
        /// The header label.
        /// </summary>
        public UILabel headerLabel;
        /// <summary>
        /// The level label.
        /// </summary>
        public UILabel levelLabel;
        /// <summary>
        /// The recipe label.
        /// </summary>
        public UILabel recipeLabel;
        /// <summary>
        /// The progress bar.
        /// </summary>
        public SimpleMeter progressBar;
        /// <summary>
        /// The result display.
        /// </summary>
        public ModelDisplay resultDisplay;
        /// <summary>
        /// The recipe display.
        /// </summary>
        public ModelDisplay recipeDisplay;
        /// <summary>
        /// The result description.
        /// </summary>
        public UILabel resultDescription;
        /// <summary>
        /// Whether to use the tutorial item reuqest.
        /// </summary>
        public bool useTutorialRecipeRequest = false;

        // UI Containers

        /// <summary>
        /// The recipe scroll view.
        /// </summary>
        public RecipeScrollView recipeScrollView;
        /// <summary>
        /// The recipe's level scroll view.
        /// </summary>
        public RecipeLevelScrollView recipeLevelScrollView;

        /// <summary>
        /// The ingredients.
        /// </summary>
        public List<Ingredient> ingredients;
        /// <summary>
        /// Dictionary of ingredients by cubeletID.
        /// </summary>
        private Dictionary<CUBELET_IDs, Ingredient> ingredientDictionary = new Dictionary<CUBELET_IDs, Ingredient>();

        /// <summary>
        /// The xp meter.
        /// </summary>
        public MultipleLayerMeter xpMeter;
        /// <summary>
        /// The xp label.
        /// </summary>
        public UILabel xpLabel;

        /// <summary>
        /// The overlays.
        /// </summary>
        public GameObject resultOverlay, itemDisplayHeader, itemQualityLabel, inProgressOverlay, recipeLevelContainer, homeButton, lockInformation, levelUp;

        /// <summary>
        /// The level up header.
        /// </summary>
        public UILabel levelUpHeader;
        /// <summary>
        /// The level up background.
        /// </summary>
        public UIWidget levelUpBg;
        /// <summary>
        /// The level up scale.
        /// </summary>
        public TweenScale levelUpScale;

        // Properties
        private Recipe recipe = null;
        private Village.Buildings.Building building = null;
        private Village.Crafting.RECIPE_TYPE recipeType = Village.Crafting.RECIPE_TYPE.NULL;
        private float recipeTier = 0.0f;

        /// <summary>
        /// All of the recipes.
        /// </summary>
        private List<Recipe> recipes = new List<Recipe>();
        /// <summary>
        /// The recipes that can be crafted in the current building.
        /// </summary>
        private List<Recipe> available_recipes = new List<Recipe>();
        /// <summary>
        /// The building level before crafting. -1 if not set.
        /// </summary>
        private int oldLevel = -1;

        /// <summary>
        /// The state machine.
        /// </summary>
        public Common.UI.FSM.StateMachine stateMachine = null;

        /// <summary>
        /// The crafting start time
        /// </summary>
        private float craftingStartTime = -1;
        /// <summary>
        /// The minimum time for the crafting progress bar.
        /// </summary>
        private static float MIN_CRAFTING_TIME = 3.5f;

        /// <summary>
        /// Each state shows its own part of the screen and hides the others' parts; the forge
        /// starts with InProgress and the result shows with Result. The recipes come from the game
        /// server (Crafting/getRecipes), in the order of their blueprints' positions.
        /// </summary>
        public override void InitViewModel()
        {
            foreach (Ingredient ingredient in ingredients)
            {
                ingredientDictionary[ingredient.cubeletId] = ingredient;
            }
            GameObject[][] parts = {
                new GameObject[] { recipeScrollView.gameObject, homeButton },
                new GameObject[] { recipeLevelContainer, itemDisplayHeader },
                new GameObject[] { inProgressOverlay },
                new GameObject[] { resultOverlay, itemQualityLabel } };
            stateMachine = new Common.UI.FSM.StateMachine();
            for (int state = 0; state < parts.Length; state++)
            {
                List<Common.UI.FSM.StateModifier> modifiers = new List<Common.UI.FSM.StateModifier>();
                for (int part = 0; part < parts.Length; part++)
                {
                    foreach (GameObject go in parts[part])
                    {
                        modifiers.Add(Common.UI.FSM.GameObjectModifier.Create(go, part == state));
                    }
                }
                stateMachine.AddStates((CraftingState)state, modifiers.ToArray());
            }
            onStateChanged += OnStateEntered;
            Common.EventManagement.Events.Instance.AddListener<SelectedUIEvent>(OnSelectedRecipe);
            Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.Dispatcher.AddListener<BuildingComponentEvent<Village.Buildings.Workshop>>(OnWorkshopUpgrade);
            progressBar.OnFormatNumber += FormatProgress;
            SetState(CraftingState.RecipeSelection);
            Server.GameServer.Send("Crafting/getRecipes", null, OnRecipes);
        }

        private void OnRecipes(Newtonsoft.Json.Linq.JObject answer)
        {
            recipes.Clear();
            foreach (Newtonsoft.Json.Linq.JToken id in answer["recipes"])
            {
                recipes.Add((Recipe)Common.ObjectManager.ObjectManagerHub.Instance.Static.RecipeFactory.GetInstance((int)id));
            }
            recipes.Sort(CompareRecipesByPosition);
            Refresh();
        }

        private void OnStateEntered(CraftingState state)
        {
            switch (state)
            {
                case CraftingState.GearSelection:
                    ResetResultDisplay();
                    break;
                case CraftingState.InProgress:
                    StartCraftingProgress();
                    break;
                case CraftingState.Result:
                    ShowResult();
                    break;
            }
        }

        // Updaters

        /// <summary>
        /// Updates the recipe type.
        /// </summary>
        private void UpdateRecipeType()
        {
            // Cleared before the building is looked up, so the meter starts from zero on each
            // rebuild.
            xpMeter.Value = 0;
            // Get the building that we are crafting from.
            recipeType = (Village.Crafting.RECIPE_TYPE)((IData<System.Enum>)GetComponent<RecipeTypeData>()).GetData();
            // The building is looked up from the recipe type, and every later level, xp and header
            // value is read from it.
            building = Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.GetBuilding(Village.Util.BuildingUtil.ConvertRecipeTypeToBuildingID(recipeType));

            // Set the header label as well.
            headerLabel.text = Common.Util.TypeUtil.GetLocalizedTypeName(building);

            // Update level and xp
            UpdateBuildingLevel();

            // We want to filter the list by only the recipes we can craft.
            available_recipes.Clear();
            foreach (Recipe recipe in recipes)
            {
                // Only recipes whose blueprint type matches this workshop's recipe type are
                // listed.
                if (recipe.GetBlueprint().type == recipeType)
                {
                    available_recipes.Add(recipe);
                }
            }
            recipeScrollView.Set(available_recipes);
        }

        /// <summary>
        /// Updates the level of the building
        /// </summary>
        private void UpdateBuildingLevel()
        {
            levelLabel.text = building.GetUpgradeDescription();
            UpdateXpBar();
        }

        /// <summary>
        /// Updates the xp bar of the building
        /// </summary>
        public void UpdateXpBar()
        {
            // A required_xp of -1 is treated as having no next level. The meter is then filled to
            // 100 and a fixed text replaces the experience counts.
            if (Helpers.ObscuredIntToInt.ToInt(building.GetCurrentLevel().required_xp) != -1)
            {
                xpLabel.text = Common.Util.TextUtil.FormatCapped(building.GetExperience(), building.GetRequiredXp());
                // Float division keeps the fraction before flooring. For example, 150 of 400 xp
                // gives 37.5 and shows 37.
                xpMeter.Value = Mathf.FloorToInt((float)building.GetExperience() / (float)building.GetRequiredXp() * 100);
            }
            else
            {
                xpLabel.text = Common.Util.LocaUtil.GetText(Helpers.StringTable.GetString2(120489));
                xpMeter.Value = 100;
            }
        }

        /// <summary>
        /// Refresh the view model.
        /// </summary>
        public override void Refresh()
        {
            // Rebuilds the building, level and recipe list first, then clears the stored level so
            // no overlay carries over from before.
            UpdateRecipeType();

            // Reset old level.
            oldLevel = -1;
        }

        /// <summary>
        /// Formats the progress bar text.
        /// </summary>
        /// <returns>The progress bar formatted string.</returns>
        private string FormatProgress(float number)
        {
            return Common.Util.TextUtil.FormatFloatValue(number);
        }

        /// <summary>
        /// Called when a item has been selected by the player.
        /// </summary>
        /// <param name="e">The event information</param>
        private void OnSelectedRecipe(SelectedUIEvent e)
        {
            CraftingState state = (CraftingState)stateMachine.GetCurrentState();
            switch(state)
            {
                case CraftingState.RecipeSelection:
                    // In recipe selection only recipe elements are acted on, and other selected UI
                    // events fall through.
                    if (e.EventType == UI_ELEMENT_TYPE.RECIPE)
                    {
                        recipe = e.SelectedGameObject.GetComponent<RecipeReference>().GetRecipe();
                        if (recipe != null)
                        {
                            // Set the state to selection
                            SetState(CraftingState.GearSelection);

                            // Set the level based on the recipes tier.
                            recipeLevelScrollView.Set(recipe);

                            // Update recipe tier.
                            // The list's selection is kept for the back key's way from a result.
                            recipeTier = recipeLevelScrollView.GetSelection().tier;
                            UpdateRecipeTier();
                            // Stores the building level before any crafting, so
                            // CheckLevelUpOverlay can detect a gain when leaving the result.
                            UpdateOldBuildingLevel();
                        }
                    }
                    break;
                case CraftingState.GearSelection:
                    // Selections without a RecipeLevelRef come back null and are ignored in this
                    // state.
                    RecipeLevelRef levelRef = e.SelectedGameObject.GetComponent<RecipeLevelRef>();
                    if (levelRef != null)
                    {
                        recipeTier = levelRef.GetTier();
                        // An explicit tier is passed here. The default of -1 makes
                        // UpdateRecipeTier read the tier from the level scroll view instead, so -1
                        // itself can never be selected as a tier.
                        UpdateRecipeTier(recipeTier);
                    }
                    break;
            }
        }

        /// <summary>
        /// Updates the recipe tier.
        /// </summary>
        /// <param name="tier">The recipe tier. -1 calculates the tier as you would expect. Default value -1</param>
        private void UpdateRecipeTier(float tier = -1)
        {
            // Reset the model.
            recipeDisplay.Reset();

            // Update the item labels.
            recipeLabel.text = Common.Util.TypeUtil.GetLocalizedTypeName(recipe.GetBlueprint());

            // Set the tier.
            recipe.SetLevel(tier == -1 ? recipeLevelScrollView.GetSelection().tier : tier);

            // Update whatever other items need to be updated.
            priceLabel.text = Common.Util.TextUtil.FormatInteger(recipe.GetCurrencyAmount());

            // Set the cubelets.
            HashSet<Common.Item.CUBELET_IDs> picked = new HashSet<CUBELET_IDs>();
            foreach (Cubelet cubelet in ((IMaterials)recipe).GetCubelets())
            {
                // Records which ingredient slots were filled in this pass, so the loop below
                // leaves them untouched.
                picked.Add(cubelet.id);
                // Every material id must already be a key in ingredientDictionary, or the indexer
                // throws KeyNotFoundException. If an id appears twice, the last cubelet's data is
                // the one shown.
                ingredientDictionary[cubelet.id].SetData(cubelet);
            }

            // Reset all of the ingredients that the recipe does not use.
            foreach (KeyValuePair<Common.Item.CUBELET_IDs, Ingredient> ingredient in ingredientDictionary)
            {
                if (!picked.Contains(ingredient.Key))
                {
                    // Ingredients the recipe does not use are overwritten, so values from a
                    // previously shown recipe or tier do not stay on screen.
                    ingredient.Value.SetData(new Cubelet(ingredient.Key, 1, 0));
                }
            }

            // -------
            // Creating a fake ModelData object... we don't always use
            // a weapon so this could be a problem.  Especially when all
            // of the other fields are null.
            // -------
            // Update the render.
            CraftedItemData data = new CraftedItemData();
            data.blueprintID = recipe.GetBlueprint().id;
            data.itemVariation = recipe.GetLevel().variation_id;
            data.weaponAttributes   = new WeaponAttributes();
            data.gemSlots = new SlotGem[0];
            data.uniqueItemName     = new UniqueItemName();

            EquipableItem result    = new EquipableItem(data);
            recipeDisplay.SetItem(result);

            // Check to see if we should start the inventory tutorial for the player.
            ValidateDismantleFirstTimeInfo();
            UpdateLockInformation();
        }

        /// <summary>
        /// Checks a condition whether it should trigger the tutorial display or not.
        /// </summary>
        private void ValidateDismantleFirstTimeInfo()
        {
            // Set the title for the first time info that can get triggered.
            string info_title = Helpers.StringTable.GetString2(120542);
            // Check to see if we should start the inventory tutorial for the player.
            if(!Tutorial.TutorialInfoUI.WasTriggeredBefore(info_title))
            {
                // You can only tutorial if you don't own any of the items.
                Inventory inventory = Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory();
                bool owned_all_ingredients = true;

                // Check to see if we ever owned that stuff.
                foreach (Cubelet cubelet in ((IMaterials)recipe).GetCubelets())
                {
                    // Materials with an amount of zero are not required and are skipped.
                    if (cubelet.amount != 0)
                    {
                        // Check to see if the villager owns enough of this stuff now.
                        int cubelet_count = inventory.GetItemCount(InventoryManager.GetCubeletItemId(cubelet.id, cubelet.tier));
                        // Overwritten for each material, so it only reflects the material checked
                        // last.
                        owned_all_ingredients = cubelet_count >= cubelet.amount;

                        // Stops at the first missing material, so the info is triggered at most
                        // once per call.
                        if (!owned_all_ingredients)
                        {
                            // Trigger the info ui to display if within the restricted time.
                            // if this returns flase then a message was not displayed.
                            bool was_tutorial_display = Tutorial.TutorialInfoUI.Trigger(info_title, this.gameObject);
                            // Stop checking after the first missing ingredient.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the lock information.
        /// </summary>
        private void UpdateLockInformation()
        {
            // The lock notice shows only while the tier's unlock_level is above the building's
            // current level. With no recipe it is hidden.
            lockInformation.SetActive(recipe == null ? false : recipe.GetLevel().unlock_level > Helpers.ObscuredIntToInt.ToInt(recipe.GetBuilding().GetCurrentLevel().level));
        }

        /// <summary>
        /// Updates the old building level.
        /// </summary>
        private void UpdateOldBuildingLevel()
        {
            // -1 marks the level as unset, and CheckLevelUpOverlay then shows no overlay.
            oldLevel = recipe == null ? -1 : Helpers.ObscuredIntToInt.ToInt(recipe.GetBuilding().GetCurrentLevel().level);
        }

        // Methods

        /// <summary>
        /// Sets the state.
        /// </summary>
        /// <param name="state">The new state.</param>
        private void SetState(CraftingState state)
        {
            // The state switches before listeners are told, so handlers of onStateChanged already
            // see the new state as current.
            stateMachine.ChangeState(state);

            // Trigger the event.
            if(onStateChanged != null)
            {
                onStateChanged.Invoke(state);
            }
        }

        /// <summary>
        /// Reset the result display.
        /// </summary>
        public void ResetResultDisplay()
        {
            // Don't do anything if it is null.
            if(resultDisplay != null)
            {
                resultDisplay.Reset();
                // Rewinding the tween makes the next PlayForward in ShowResult start from its
                // first position.
                resultDisplay.GetComponent<TweenPosition>().ResetToBeginning();
            }
        }

        /// <summary>
        /// Starts the crafting progress.
        /// </summary>
        public void StartCraftingProgress()
        {
            // The notification list is hidden during the forge and restored in ShowResult, so the
            // two calls come as a pair.
            Common.ObjectManager.ObjectManagerHub.Instance.notificationManager.BlockNotifications(true);
            // Must be set before the craft request finishes, since OnCraftingFinished measures the
            // elapsed time from this value.
            craftingStartTime = Time.unscaledTime;
            forgeController.Setup(recipe);
            progressBar.Value = 0;
            // The bar always runs from 0 to 100, independent of how long the request actually
            // takes.
            progressBar.AnimateValueTo(100);
        }

        /// <summary>
        /// Shows the recipe results.
        /// </summary>
        public void ShowResult()
        {
            Common.ObjectManager.ObjectManagerHub.Instance.notificationManager.BlockNotifications(false);
            resultDescription.text = Common.Util.LocaUtil.GetText(recipe.GetBlueprint().idString + Common.Util.LocaUtil.DescSuffix);
            resultDisplay.GetComponent<TweenPosition>().PlayForward();
        }

        /// <summary>
        /// Called when we've upgraded a workshop building to a certain level.
        /// </summary>
        /// <param name="e">The event information.</param>
        private void OnWorkshopUpgrade(Common.EventManagement.BuildingComponentEvent<Village.Buildings.Workshop> e = null)
        {
            // Check to see if the workshop was upgraded.
            if(e == null || e.GetComponent().GetBuilding().id == building.id)
            {
                // This event can get called even if it is not being shown.
                if (gameObject.activeSelf)
                {
                    // Update the recipe type, we want to make sure that the level we are showing is correct.
                    UpdateRecipeType();
                }
            }
        }

        /// <summary>
        /// Raises the craft clicked event.
        /// </summary>
        public void OnCraftClicked()
        {
            if (recipe != null)
            {
                // The tutorial flag is copied onto the recipe before every request, so an earlier
                // value never carries over.
                recipe.IsUpgrade = useTutorialRecipeRequest;
                // Create the items inside of the inventory.
                CreateUtil.Create(
                    recipe,
                    new CreateFinished(OnCraftingFinished),
                    new CreateUtil.CreationStarted(OnCraftingStarted),
                    this.gameObject
                );
            }
        }

        /// <summary>
        /// Called when crafting has started.
        /// </summary>
        /// <param name="starting">If set to true starting otherwise ending</param>
        private void OnCraftingStarted(bool starting)
        {
            if (starting)
            {
                // Only the start signal changes state, and the end of creation is handled by
                // OnCraftingFinished.
                SetState(CraftingState.InProgress);
            }
        }

        /// <summary>
        /// A proxy method for showing the result information. It checks to make sure the animation finished
        /// before switching the state
        /// </summary>
        /// <param name="success">If set to <c>true</c> successful.</param>
        private void OnCraftingFinished(bool success)
        {
            // Check to see if we finishing effectively.
            if (success)
            {
                // Compared on Time.unscaledTime, the same clock as craftingStartTime, so a changed
                // time scale does not shorten or stretch the minimum.
                if (Time.unscaledTime - craftingStartTime >= MIN_CRAFTING_TIME)
                {
                    CraftingDone();
                }
                else
                {
                    // Waits out the rest of MIN_CRAFTING_TIME on the unscaled clock, so the forge
                    // runs at least 3.5 seconds in all. For example, a start at 10.0 and an answer
                    // at 11.5 gives a delay of 3.5 - 11.5 + 10.0 = 2.0 seconds.
                    Invoker.InvokeUnscaled(CraftingDone, MIN_CRAFTING_TIME - Time.unscaledTime + craftingStartTime);
                }
            }
            else
            {
                // A failed craft returns to recipe selection with no forge result.
                SetState(CraftingState.RecipeSelection);
            }
        }

        /// <summary>
        /// Used for 3D Crafting. Crafting has finished from the client side.
        /// </summary>
        private void CraftingDone()
        {
            if(recipe.GetItem() != null)
            {
                attributesDisplay.SetItem(recipe.GetItem());
            }
            // Runs after the crafted item is handed to the attributes display.
            recipe.ResetLevel();
            if(recipe.GetItem() != null)
            {
                forgeController.EndAnimation(recipe.GetItem().Rarity);
            }

            // Go to the next state.
            Invoker.InvokeUnscaled(SwitchToResult, 2.0f);
        }

        /// <summary>
        /// Switches to result.
        /// </summary>
        private void SwitchToResult()
        {
            // Reached two unscaled seconds after CraftingDone, leaving time for the forge's end
            // animation.
            SetState(CraftingState.Result);
        }

        #region IHistory
        public void OnHistoryBack()
        {
            switch ((CraftingState)stateMachine.GetCurrentState())
            {
                // Go back to gear selection but clear the results and the state
                case CraftingState.Result:

                    // Runs while still leaving the result state, comparing the current building
                    // level with the one stored when the recipe was picked.
                    CheckLevelUpOverlay();

                    // Go back to gear selection
                    SetState(CraftingState.GearSelection);

                    // Update recipe.
                    UpdateRecipeTier(recipeTier);
                    break;
                case CraftingState.InProgress:
                    // Back is ignored while crafting is in progress, so the screen cannot be left
                    // before the result arrives.
                    break;

                // Go back to recipe selection.
                case CraftingState.GearSelection:
                    SetState(CraftingState.RecipeSelection);
                    break;

                // Go back to the home screen.
                case CraftingState.RecipeSelection:
                    // From recipe selection, back leaves the crafting screen entirely.
                    UIExtension.CloseDialogForObject(this, UIConstants.BACK);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Checks to see if the level up overlay shold be displayed or not
        /// </summary>
        private void CheckLevelUpOverlay()
        {
            int level = Helpers.ObscuredIntToInt.ToInt(recipe.GetBuilding().GetCurrentLevel().level);

            // Make sure we had a greater old level
            if (oldLevel != -1 &&
                level > oldLevel)
            {
                levelUpHeader.text = Common.Util.LocaUtil.GetText(Helpers.StringTable.GetString2(120599), new string[] { Helpers.StringTable.GetString2(22704), Common.Util.TextUtil.FormatInteger(level) });
                levelUp.SetActive(true);
                levelUpScale.PlayForward();

                // We dynamically change levels so we want to make sure the collider is the right size.
                levelUpBg.ResizeCollider();

                // Close after the given time
                Invoker.InvokeUnscaled(FadeOutLevelUpOverlay, 3);

                // Play the audio.
                Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(Game.Audio.SoundEffectType.UIJingleLevelUp, Vector3.zero, Game.Audio.SoundChannelType.UI, false, 1f, 0f, 0d, 1f);
            }
        }

        /// <summary>
        /// Fades out level up overlay.
        /// </summary>
        private void FadeOutLevelUpOverlay()
        {
            levelUpScale.PlayReverse();
            // The overlay is deactivated 0.39 unscaled seconds after the reverse scale starts.
            Invoker.InvokeUnscaled(CloseLevelUpOverlay, 0.39f);
        }

        /// <summary>
        /// Closes the level up overlay.
        /// </summary>
        private void CloseLevelUpOverlay()
        {
            levelUp.SetActive(false);
            // Re-reads the level after the overlay closes, so the same level gain does not raise
            // the overlay again on the next return from a result.
            UpdateOldBuildingLevel();
        }

        /// <summary>
        /// Compares two recipes by the position of their blueprints.
        /// </summary>
        private static int CompareRecipesByPosition(Recipe x, Recipe y)
        {
            int positionX = x.GetBlueprint().position;
            int positionY = y.GetBlueprint().position;
            // Explicit comparison avoids the int overflow that subtracting two positions could
            // cause. Equal positions return 0, and their order after an unstable sort is not
            // fixed.
            if (positionX == positionY)
            {
                return 0;
            }
            if (positionX < positionY)
            {
                return -1;
            }
            return 1;
        }

        #region Unity methods

        /// <summary>
        /// Called when disabled.
        /// </summary>
        private void OnDisable()
        {
            // Make sure we cancel past invokes
            Invoker.CancelInvokeUnscaled(FadeOutLevelUpOverlay);
            // Both pending calls are cancelled before closing directly, so nothing fires after the
            // screen is hidden. The overlay also starts inactive on the next opening.
            Invoker.CancelInvokeUnscaled(CloseLevelUpOverlay);
            // Also refreshes oldLevel from the building's current level.
            CloseLevelUpOverlay();
        }

        /// <summary>
        /// Called when destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (recipe != null)
            {
                // The recipe's level is reset when this view is destroyed, as it is after each
                // craft.
                recipe.ResetLevel();
            }
            if (Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager != null)
            {
                // Listeners are removed so a destroyed view is not called back. Each removal is
                // skipped when its source is null.
                Common.ObjectManager.ObjectManagerHub.Instance.BuildingManager.Dispatcher.RemoveListener<BuildingComponentEvent<Village.Buildings.Workshop>>(OnWorkshopUpgrade);
            }
            if (Common.EventManagement.Events.Instance != null)
            {
                Common.EventManagement.Events.Instance.RemoveListener<SelectedUIEvent>(OnSelectedRecipe);
            }
            if (progressBar != null)
            {
                progressBar.OnFormatNumber -= FormatProgress;
            }
        }

        #endregion
    }
}
