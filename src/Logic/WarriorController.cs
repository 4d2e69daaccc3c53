/*
 * Tracks one settler's service as a warrior: rank, level and experience, power and defence points,
 * four equipment slots and unpaid wages. Experience also grants the settler attribute points, and
 * levels are raised in a loop until the running total is below the next threshold or the maximum
 * level is reached. Setting the weapons or the shield keeps the settler's inventory and equipment
 * in step, while armor lives only in this object. The controller refuses hiring while drafted or
 * on an expedition. Its state is written to numbered register slots and rebuilt by CreateAndLoad,
 * which finds items again in the settler's inventory or recreates them from item schemes.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using ElleLia.VF.Settlement.Logic.Aspects;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    public class WarriorController
    {
        /// <summary>
        /// Fixed identifier of the warrior save register.
        /// </summary>
        internal const string SAVE_REGISTER_ID = "328457ed-33cf-4045-88aa-ac3cfd583a79";

        private readonly WarriorRankDatabaseSO _warriorRanksDatabase;
        private readonly RaidsSceneConfigSO _raidsConfig;
        private readonly WorkSceneConfigSO _workSceneConfig;
        
        private readonly IEquipmentObjectManager _settlerEquipment;
        
        public readonly ISettlerAiManager Settler;

        /// <summary>
        /// Game minute, taken from the date-time manager's day total, at which the settler became a
        /// warrior; set in the constructor and replaced by the saved value on load.
        /// </summary>
        private ulong _becomingWarriorMinute;

        private WarriorRankSO _rank;
        
        private float _experience;
        private int _level;

        /// <summary>
        /// Power and defence points have public setters and are saved and loaded as is; nothing in
        /// this class computes them.
        /// </summary>
        private float _powerPoints;
        private float _defencePoints;
        
        private IEquippableItem _mainWeapon;
        private IEquippableItem _secondWeapon;
        private IEquippableItem _armor;
        private IEquippableItem _shield;
        
        /// <summary>
        /// Wage still owed after the last PayWage; it is carried into the next payment.
        /// </summary>
        private int _unpaidWage;
        /// <summary>
        /// Number of consecutive PayWage calls that left part of the current wage unpaid; set back
        /// to 0 once the current wage is fully covered.
        /// </summary>
        private int _unpaidPeriod;
        /// <summary>
        /// Unpaid share of the total owed at the last PayWage; 0 when nothing was owed.
        /// </summary>
        private float _wagePayFactor;
        
        public IObjectContainer Container => Settler.Container;

        public WarriorRankSO Rank => _rank;
        public ulong BecomingWarriorMinute => _becomingWarriorMinute;

        public float Experience => _experience;
        public int Level => _level;
        
        public float WagePayFactor => _wagePayFactor;
        public int UnpaidPeriod => _unpaidPeriod;
        
        public IEquippableItem MainWeapon => _mainWeapon;
        public IEquippableItem SecondWeapon => _secondWeapon;
        public IEquippableItem Armor => _armor;
        public IEquippableItem Shield => _shield;

        public float PowerPoints
        {
            get => _powerPoints;
            set => _powerPoints = value;
        }
        
        public float DefencePoints
        {
            get => _defencePoints;
            set => _defencePoints = value;
        }

        public bool Drafted { get; set; } // lord has manually clicked on a settler to be a warrior

        /// <summary>
        /// Saved with the warrior; together with Drafted it decides CanBeHiredHandler and the
        /// Drafted reset on load.
        /// </summary>
        public bool IsOnExpedition { get; set; }

        public event Action<WarriorController> OnWarriorLevel;
        public event Action<WarriorController> OnWarriorExperience;
        public event Action<WarriorController> OnWarriorPromoted;
        public event Action<WarriorController> OnWarriorEquipmentChanged;

        /// <summary>
        /// Looks up the settler's equipment manager, the rank database and the current game minute
        /// through the settler's containers, then hooks CanBeHiredHandler so hiring checks consult
        /// this warrior.
        /// </summary>
        public WarriorController(ISettlerAiManager p_settler, WarriorRankSO p_rank, RaidsSceneConfigSO p_raidsConfig, WorkSceneConfigSO p_workSceneConfig)
        {
            Settler = p_settler;
            _rank = p_rank;

            _raidsConfig = p_raidsConfig;
            _workSceneConfig = p_workSceneConfig;
            
            _settlerEquipment = Settler.Container.GetElement<IEquipmentObjectManager>(true);
            _warriorRanksDatabase = Settler.Container.Scene.Project.Databases.GetElement<WarriorRankDatabaseSO>(true);
            _becomingWarriorMinute = Settler.Container.Scene.GetElement<IDateTimeSceneManager>(true).Day.TotalGameMinutes;

            Settler.OnCanBeHired += CanBeHiredHandler;
        }

        /// <summary>
        /// Clears every subscriber and unhooks from the settler; the equipment held is left as it
        /// is.
        /// </summary>
        public void Dispose()
        {
            OnWarriorLevel = null;
            OnWarriorExperience = null;
            OnWarriorPromoted = null;
            OnWarriorEquipmentChanged = null;

            Settler.OnCanBeHired -= CanBeHiredHandler;
        }

        public void Promote(WarriorRankSO p_rank)
        {
            _rank = p_rank;
            
            OnWarriorPromoted?.Invoke(this);
        }

        public void LevelUp()
        {
            _level++;
            
            OnWarriorLevel?.Invoke(this);
        }

        /// <summary>
        /// Power and defence attribute points are added from the work config's win or lose amounts
        /// whatever p_experience is. Experience is cumulative and is not reduced on level up, so
        /// the loop compares the running total with the current level's threshold. If level 0 needs
        /// 100 and level 1 needs 250, adding 300 at level 0 raises two levels in one call and fires
        /// OnWarriorLevel twice.
        /// </summary>
        public void AddExperience(float p_experience, bool p_onLose)
        {
            var powerAttribute = _workSceneConfig.WarriorsPowerAttribute;
            var powerExperience = p_onLose
                ? _workSceneConfig.WarriorsLosePowerAttributeExperience
                : _workSceneConfig.WarriorsWinPowerAttributeExperience;

            var defenceAttribute = _workSceneConfig.WarriorsDefenceAttribute;
            var defenceExperience = p_onLose
                ? _workSceneConfig.WarriorsLoseDefenceAttributeExperience
                : _workSceneConfig.WarriorsWinDefenceAttributeExperience;
            
            Settler.Attributes.AddAttributePoint(powerAttribute, powerExperience);
            Settler.Attributes.AddAttributePoint(defenceAttribute, defenceExperience);
            
            _experience += p_experience;
            OnWarriorExperience?.Invoke(this);
            
            // The loop stops at the maximum level, after which experience keeps growing with no
            // further levels.
            while(!_raidsConfig.IsMaxLevel(_level) && _experience >= GetExperienceToLevelUp())
            {
                LevelUp();
            }
        }

        /// <summary>
        /// Wears down both weapons, the shield and the armor by the same amount, and empties any
        /// slot whose item reaches zero durability or less. Only the field is cleared: the
        /// settler's inventory and equipment stay unchanged and OnWarriorEquipmentChanged is not
        /// raised. Weapons and shield count only if they are ToolItem, and armor only if it is
        /// ClothItem.
        /// </summary>
        public void UseEquipment(float p_durability)
        {
            if (_mainWeapon is ToolItem mainWeapon)
            {
                mainWeapon.TakeDurability(p_durability);

                if (mainWeapon.Durability <= 0)
                {
                    _mainWeapon = null;
                }
            }

            if (_secondWeapon is ToolItem secondWeapon)
            {
                secondWeapon.TakeDurability(p_durability);

                if (secondWeapon.Durability <= 0)
                {
                    _secondWeapon = null;
                }
            }

            if (_armor is ClothItem armor)
            {
                armor.TakeDurability(p_durability);

                if (armor.Durability <= 0)
                {
                    _armor = null;
                }
            }

            if (_shield is ToolItem shield)
            {
                shield.TakeDurability(p_durability);

                if (shield.Durability <= 0)
                {
                    _shield = null;
                }
            }
        }

        /// <summary>
        /// At maximum level this returns the config's max-level amount; otherwise it returns the
        /// threshold for the current level.
        /// </summary>
        public float GetExperienceToLevelUp()
        {
            if (_raidsConfig.IsMaxLevel(_level))
            {
                return _raidsConfig.GetMaxLevelExperience();;
            }
            
            return _raidsConfig.GetLevelExperience(_level);
        }

        public bool IsMaxRank()
        {
            return _warriorRanksDatabase.IsMaxRank(_rank);
        }

        /// <summary>
        /// Old debt is paid before the current rank wage, and any amount beyond both is dropped.
        /// Trace: wage 10, debt 4 and pay 7 give a total of 14; 4 clears the debt and 3 goes to the
        /// wage, leaving 7 unpaid. The factor is 7 / 14 = 0.5, and UnpaidPeriod rises by one
        /// because the current wage was not covered.
        /// </summary>
        public void PayWage(int p_payWage)
        {
            var wage = _rank.Wage;
            var existingUnpaidWage = GetUnpaidWage();
            var totalWage = wage + existingUnpaidWage;

            if (existingUnpaidWage > 0)
            {
                var payExisting = Mathf.Min(p_payWage, existingUnpaidWage);
                
                existingUnpaidWage -= payExisting;
                p_payWage -= payExisting;
            }
            
            if (wage > 0)
            {
                var payNew = Mathf.Min(p_payWage, wage);
                
                wage -= payNew;
                p_payWage -= payNew;
            }

            _unpaidWage = wage + existingUnpaidWage;
            // A zero total (no wage and no debt) gives a factor of 0 instead of dividing by zero.
            _wagePayFactor = totalWage > 0 ? (float)_unpaidWage / totalWage : 0f;
            
            // Only the current wage decides the streak; with a rank wage of 0 the period resets
            // even if old debt remains.
            if (wage <= 0)
            {
                _unpaidPeriod = 0;
            }
            else
            {
                _unpaidPeriod++;
            }
        }
        
        /// <summary>
        /// Current rank wage plus carried debt, which is the amount a full PayWage would need.
        /// </summary>
        public int GetTotalWage()
        {
            var wage = _rank.Wage;
            var unpaidWage = GetUnpaidWage();

            return wage + unpaidWage;
        }

        public int GetUnpaidWage()
        {
            return _unpaidWage;
        }

        /// <summary>
        /// Refuses hiring while the warrior is drafted or away on an expedition.
        /// </summary>
        private bool CanBeHiredHandler()
        {
            return !IsOnExpedition && !Drafted;
        }
        
        /// <summary>
        /// Unequips the old weapon and removes it from the settler's inventory, then adds and
        /// equips the new one, so the settler carries the weapon stored here; null only clears the
        /// slot. OnWarriorEquipmentChanged is raised either way.
        /// </summary>
        internal void SetMainWeapon(IEquippableItem p_weapon)
        {
            if (_mainWeapon != null)
            {
                _settlerEquipment.UnEquip(_mainWeapon.Item);
                _settlerEquipment.Inventory.Remove(_mainWeapon.Item);
            }
            
            if (p_weapon != null)
            {
                _settlerEquipment.Inventory.Add(p_weapon.Item);
                _settlerEquipment.Equip(p_weapon.Item);
            }
            
            _mainWeapon = p_weapon;
            
            OnWarriorEquipmentChanged?.Invoke(this);
        }
        
        /// <summary>
        /// Works like SetMainWeapon but is bound to the second-hand slot: the old item is
        /// unequipped from that slot, and the new one is force-equipped into it using the stack
        /// returned by the inventory add and the item's category, rather than through Equip.
        /// </summary>
        internal void SetSecondWeapon(IEquippableItem p_weapon)
        {
            if (_secondWeapon != null)
            {
                _settlerEquipment.UnEquip(_settlerEquipment.GetSecondHandSlot());
                _settlerEquipment.Inventory.Remove(_secondWeapon.Item);
            }
            
            if (p_weapon != null)
            {
                _settlerEquipment.Inventory.Add(p_weapon.Item, out var stack);
                
                var category = _settlerEquipment.CategoriesDatabase.GetCategoryByItem(p_weapon.Item);
                var slot = _settlerEquipment.GetSecondHandSlot();
                
                _settlerEquipment.ForceEquipToSlot(stack, category, slot);
            }
            
            _secondWeapon = p_weapon;
            
            OnWarriorEquipmentChanged?.Invoke(this);
        }
        
        /// <summary>
        /// Armor is only stored here and never enters the settler's inventory or equipment.
        /// </summary>
        internal void SetArmor(IEquippableItem p_armor)
        {
            _armor = p_armor;
            
            OnWarriorEquipmentChanged?.Invoke(this);
        }
        
        internal void SetShield(IEquippableItem p_shield)
        {
            if (_shield != null)
            {
                _settlerEquipment.UnEquip(_shield.Item);
                _settlerEquipment.Inventory.Remove(_shield.Item);
            }

            
            if (p_shield != null)
            {
                _settlerEquipment.Inventory.Add(p_shield.Item);
                _settlerEquipment.Equip(p_shield.Item);
            }
            
            _shield = p_shield;
            
            OnWarriorEquipmentChanged?.Invoke(this);
        }

        #region SAVE
        /// <summary>
        /// Slot numbers 0 to 15 must match the reads in CreateAndLoad. Empty slots store the
        /// default ID, which the loader treats as "none".
        /// </summary>
        internal void Save(ISaveRegisterController p_register)
        {
            // The settler is stored by container Guid and the rank by element ID, so both are
            // looked up again on load instead of being saved whole.
            p_register.SetValue(0u, Settler.Container.Guid, true);
            p_register.SetValue(1u, _rank.ElementID, true);
            p_register.SetValue(2u, _experience, true);
            p_register.SetValue(3u, _level, true);
            p_register.SetValue(4u, _powerPoints, true);
            p_register.SetValue(5u, _defencePoints, true);
            
            p_register.SetValue(6u, Drafted, true);
            p_register.SetValue(7u, IsOnExpedition, true);
            
            // Equipment is saved only as item IDs; no durability is written.
            p_register.SetValue(8u, _mainWeapon?.Item.ID ?? default, true);
            p_register.SetValue(9u, _secondWeapon?.Item.ID ?? default, true);
            p_register.SetValue(10u, _armor?.Item.ID ?? default, true);
            p_register.SetValue(11u, _shield?.Item.ID ?? default, true);
            p_register.SetValue(12u, _becomingWarriorMinute, true);

            p_register.SetValue(13u, _unpaidWage, true);
            p_register.SetValue(14u, _unpaidPeriod, true);
            p_register.SetValue(15u, _wagePayFactor, true);
        }

        internal static WarriorController CreateAndLoad(ILoadRegisterController p_register, ISceneContainer p_sceneContainer, RaidsSceneConfigSO p_sceneConfig, WorkSceneConfigSO p_workSceneConfig)
        {
            var itemsDatabase = p_sceneContainer.Project.Databases.GetElement<ItemsDatabaseSO>(true);
            var guidScene = p_sceneContainer.GetElement<GuidSceneManager>(true);
            
            // If the saved Guid no longer resolves, or the container has no settler manager, the
            // method logs an error and returns null, so callers must handle null.
            var settlerGuid = p_register.GetValue<Guid>(0, true);
            var settlerContainer = guidScene.ResolveGuid(settlerGuid);
            var settlerController = settlerContainer?.GetElement<ISettlerAiManager>(true);

            if (settlerContainer == null)
            {
                Debug.LogError($"Failed to get settler with guid \"{settlerGuid}!");
                return null;
            }
            if (settlerController == null)
            {
                Debug.LogError($"Settler \"{settlerContainer.GameObject.name}\" doesnt have {nameof(SettlerAiManager)}!");
                return null;
            }
            
            var rankID = p_register.GetValue<UintID>(1, true);
            // An unknown rank ID is logged and replaced by the first rank in the rank database, so
            // loading continues.
            var rank = p_sceneContainer.Project.Databases.GetDatabaseElement<WarriorRankSO>(rankID, false);
            if (rank == null)
            {
                Debug.LogError($"Failed to get rank with ID \"{rankID.ToHex()}\"!");

                rank = p_sceneContainer.Project.Databases.GetElement<WarriorRankDatabaseSO>(true).Elements[0];
            }

            // The constructor runs before the initializer: it subscribes to the settler and stamps
            // the current minute, and the initializer then overwrites that minute and the other
            // fields with the saved values.
            var controller = new WarriorController(settlerController, rank, p_sceneConfig, p_workSceneConfig)
            {
                _becomingWarriorMinute = p_register.GetValue<ulong>(12, true),

                _experience = p_register.GetValue<float>(2, true),
                _level = p_register.GetValue<int>(3, true),
                
                _powerPoints = p_register.GetValue<float>(4, true),
                _defencePoints = p_register.GetValue<float>(5, true),
                
                Drafted = p_register.GetValue<bool>(6, true),
                IsOnExpedition = p_register.GetValue<bool>(7, true),

                _unpaidWage = p_register.GetValue<int>(13, true),
                _unpaidPeriod = p_register.GetValue<int>(14, true),
                _wagePayFactor = p_register.GetValue<float>(15, true),
            };
            
            // A warrior stays drafted only if the save also marks it as on an expedition;
            // otherwise Drafted is reset to false.
            if (!controller.IsOnExpedition && controller.Drafted)
            {
                controller.Drafted = false; //NOTE: Crash save fix
            }
            
            var mainWeaponID = p_register.GetValue<UlongID>(8, true);
            var secondWeaponID = p_register.GetValue<UlongID>(9, true);
            var armorID = p_register.GetValue<UlongID>(10, true);
            var shieldID = p_register.GetValue<UlongID>(11, true);

            // The main weapon, shield and second weapon are taken from stacks already in the
            // settler's inventory, matched by saved item ID.
            var mainWeaponStack = controller._settlerEquipment.Inventory.GetStack(mainWeaponID);
            controller._mainWeapon = mainWeaponStack?.Item as IEquippableItem;
          
            var shieldStack = controller._settlerEquipment.Inventory.GetStack(shieldID);
            controller._shield = shieldStack?.Item as IEquippableItem;
            
            // Armor is not kept in the inventory, so a new instance is built from its item scheme
            // and its saved durability is not restored. A second weapon missing from the inventory
            // is built the same way.
            if (secondWeaponID != default)
            {
                // The scheme lookup comes first, so a missing scheme leaves the slot empty even
                // when a matching stack exists. Nothing is added to the inventory or equipped
                // here.
                var scheme = itemsDatabase.GetElementByID(secondWeaponID.GetUintID(), false);
                
                if (scheme != null)
                {
                    controller._secondWeapon = controller._settlerEquipment.Inventory.GetStack(secondWeaponID)?.Item as IEquippableItem
                        ?? scheme.CreateEntityInstance(p_sceneContainer) as IEquippableItem;
                }
                else
                {
                    Debug.LogError($"Failed to find item scheme with id \"{secondWeaponID.ToHex()}\"");
                }
            }

            if (armorID != default)
            {
                var scheme = itemsDatabase.GetElementByID(armorID.GetUintID(), true);
                
                if (scheme != null)
                {
                    controller._armor = scheme.CreateEntityInstance(p_sceneContainer) as IEquippableItem;
                }
                else
                {
                    Debug.LogError($"Failed to find item scheme with id \"{armorID.ToHex()}\"");
                }
            }

            return controller;
        }
        #endregion
    }
}
