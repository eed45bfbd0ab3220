/*
 * Chooses which animation clip a worker plays, which material its sprite shows and how fast it
 * walks, and runs the timed checks for sleep, salary and equipment. Every check reads state kept
 * on the worker, such as type, sleep, satiety, the carrying flags, equipment, trait and modifiers,
 * together with flags on the GameHandler singleton. As a result, the sleep value drained in
 * SleepController is the same value that later picks the tired clips and the speed band.
 * SalaryController, SleepController and EquipmentController each count a timer down by
 * Time.deltaTime, act only when it reaches zero, and then reset it. UpdateEquipment sets equipment
 * first, then copies its bonuses onto the skills, and then calls ChangeEquipment, which
 * EquipmentController also calls on its own timer.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Equipment;

public partial class SmithScript : MonoBehaviour
{
    /// <summary>
    /// The first matching branch wins, in this order: ill, carrying products, carrying food, book
    /// choice, plain walking. Any type outside 0 to 7 plays nothing and keeps the current clip.
    /// </summary>
    void WalkingAnimation()
    {
        // Illness is checked before every carrying and book flag, so a sick worker who is also
        // carrying products or food still plays an ill walk and never a tired or cooking clip.
        if (Ill())
        {
            // The holiday and father-tutorial override applies only to type 0. Other types fall
            // through to their normal clips.
            if(Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
            {
                if(type == 0)
                {
                    anim.Play("ChristmasIllWalk");
                    return;
                }
            }
            // Type selects one of eight clip sets. Type 0 uses the unnumbered name, and type n
            // uses the number n + 1, so type 2 plays Ill3Walk. Type 4 writes that number as 05.
            switch (type)
            {
                default:
                    break;
                case 0:
                    anim.Play("IllWalk");
                    break;
                case 1:
                    anim.Play("Ill2Walk");
                    break;
                case 2:
                    anim.Play("Ill3Walk");
                    break;
                case 3:
                    anim.Play("Ill4Walk");
                    break;
                case 4:
                    anim.Play("Ill05Walk");
                    break;
                case 5:
                    anim.Play("Ill6Walk");
                    break;
                case 6:
                    anim.Play("Ill7Walk");
                    break;
                case 7:
                    anim.Play("Ill8Walk");
                    break;
            }
        }
        else if (carryingProducts)
        {
            // The tired clips play when either sleep or satiety is 20 or below.
            if(sleep > 20 && satiety > 20)
            {
                // The holiday and father-tutorial check is repeated inside every branch, so a type
                // 0 worker gets its override clip whichever carrying state is active. Only the
                // clip family changes from branch to branch.
                if(Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
                {
                    if(type == 0)
                    {
                        anim.Play("OscarWalkCooking");
                        return;
                    }
                }
                // The product branch has no pickaxe check, so a worker with a pickaxe who is
                // carrying products keeps the ordinary cooking clip for its type.
                switch (type)
                {
                    default:
                        break;
                    case 0:
                        anim.Play("SmithWalkCooking");
                        break;
                    case 1:
                        anim.Play("Smith2WalkCooking");
                        break;
                    case 2:
                        anim.Play("Smith3WalkCooking");
                        break;
                    case 3:
                        anim.Play("Smith4WalkCooking");
                        break;
                    case 4:
                        anim.Play("Smith05WalkCooking");
                        break;
                    case 5:
                        anim.Play("Smith6WalkCooking");
                        break;
                    case 6:
                        anim.Play("Smith7WalkCooking");
                        break;
                    case 7:
                        anim.Play("Smith8WalkCooking");
                        break;
                }
            }
            else
            {
                // This branch is reached when sleep or satiety is at 20 or below. For example,
                // sleep 90 with satiety 20 lands here, because both values must be above 20 for
                // the rested clips.
                if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
                {
                    if (type == 0)
                    {
                        // The tired override for type 0 is the rested override name with Tired
                        // appended.
                        anim.Play("OscarWalkCookingTired");
                        return;
                    }
                }
                switch (type)
                {
                    default:
                        break;
                    case 0:
                        anim.Play("SmithWalkCookingTired");
                        break;
                    case 1:
                        anim.Play("Smith2WalkCookingTired");
                        break;
                    case 2:
                        anim.Play("Smith3WalkCookingTired");
                        break;
                    case 3:
                        anim.Play("Smith4WalkCookingTired");
                        break;
                    case 4:
                        anim.Play("Smith05WalkCookingTired");
                        break;
                    case 5:
                        anim.Play("Smith6WalkCookingTired");
                        break;
                    case 6:
                        anim.Play("Smith7WalkCookingTired");
                        break;
                    case 7:
                        anim.Play("Smith8WalkCookingTired");
                        break;
                }
            }
            
        }
        else if (carryingFood)
        {
            // The food branch uses the same cut as the product branch. Sleep 21 and satiety 21 is
            // rested, and either value at 20 switches to the tired clips below.
            if (sleep > 20 && satiety > 20)
            {
                if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
                {
                    if (type == 0)
                    {
                        // Any foodState other than GOOD selects the Bad clip, not only one
                        // particular bad value.
                        anim.Play(foodState == FoodStates.GOOD ? "OscarWalkFood" : "OscarWalkFoodBad");
                        return;
                    }
                }
                // Unlike the product branch, food clips also depend on the equipped tool, so each
                // type checks for a pickaxe before it picks a clip.
                switch (type)
                {
                    default:
                        break;
                    case 0:
                        // With a pickaxe equipped, the Mine clips replace the Smith clips for
                        // every type.
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "SmithWalkFood" : "SmithWalkFoodBad");
                            // This return ends the method in the same way the break below does,
                            // because nothing follows the outer if-chain. Code added after the
                            // chain would run on the break paths but not on this one.
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        // Only a worker with a pickaxe gets here, because every case above returns
                        // when the equipment is not a pickaxe.
                        anim.Play(foodState == FoodStates.GOOD ? "MineWalkFood" : "MineWalkFoodBad");
                        break;
                    case 1:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith2WalkFood" : "Smith2WalkFoodBad");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine2WalkFood" : "Mine2WalkFoodBad");
                        break;
                    case 2:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith3WalkFood" : "Smith3WalkFoodBad");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine3WalkFood" : "Mine3WalkFoodBad");
                        break;
                    case 3:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith4WalkFood" : "Smith4WalkFoodBad");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine4WalkFood" : "Mine4WalkFoodBad");
                        break;
                    case 4:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith05WalkFood" : "Smith5WalkFoodBad");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine5WalkFood" : "Mine5WalkFoodBad");
                        break;
                    case 5:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith6WalkFood" : "Smith6WalkFoodBad");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine6WalkFood" : "Mine6WalkFoodBad");
                        break;
                    case 6:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith7WalkFood" : "Smith7WalkFoodBad");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine7WalkFood" : "Mine7WalkFoodBad");
                        break;
                    case 7:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith8WalkFood" : "Smith8WalkFoodBad");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine8WalkFood" : "Mine8WalkFoodBad");
                        break;
                }
            }
            else
            {
                // The tired food branch has the same override and pickaxe split as the rested one,
                // with Tired appended to every clip name.
                if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
                {
                    if (type == 0)
                    {
                        // As in the rested override, foodState picks between the good and bad
                        // tired clips for type 0.
                        anim.Play(foodState == FoodStates.GOOD ? "OscarWalkFoodTired" : "OscarWalkFoodBadTired");
                        return;
                    }
                }
                // The pickaxe still swaps to the Mine clips when tired, so tiredness and the tool
                // combine into four clip variants per type and food state.
                switch (type)
                {
                    default:
                        break;
                    case 0:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "SmithWalkFoodTired" : "SmithWalkFoodBadTired");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "MineWalkFoodTired" : "MineWalkFoodBadTired");
                        break;
                    case 1:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith2WalkFoodTired" : "Smith2WalkFoodBadTired");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine2WalkFoodTired" : "Mine2WalkFoodBadTired");
                        break;
                    case 2:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith3WalkFoodTired" : "Smith3WalkFoodBadTired");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine3WalkFoodTired" : "Mine3WalkFoodBadTired");
                        break;
                    case 3:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith4WalkFoodTired" : "Smith4WalkFoodBadTired");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine4WalkFoodTired" : "Mine4WalkFoodBadTired");
                        break;
                    case 4:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith05WalkFoodTired" : "Smith05WalkFoodBadTired");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine5WalkFoodTired" : "Mine5WalkFoodBadTired");
                        break;
                    case 5:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith6WalkFoodTired" : "Smith6WalkFoodBadTired");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine6WalkFoodTired" : "Mine6WalkFoodBadTired");
                        break;
                    case 6:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith7WalkFoodTired" : "Smith7WalkFoodBadTired");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine7WalkFoodTired" : "Mine7WalkFoodBadTired");
                        break;
                    case 7:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            anim.Play(foodState == FoodStates.GOOD ? "Smith8WalkFoodTired" : "Smith8WalkFoodBadTired");
                            return;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(foodState == FoodStates.GOOD ? "Mine8WalkFoodTired" : "Mine8WalkFoodBadTired");
                        break;
                }
            }
        }
        else if (bookChoice)
        {
            // Book choice ignores sleep, satiety and the pickaxe. Each type has a single taking
            // clip here, whatever else the worker is doing.
            if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
            {
                if (type == 0)
                {
                    // The holiday override for type 0 applies here too, ahead of the per-type
                    // taking clips.
                    anim.Play("OscarTaking");
                    return;
                }
            }
            switch (type)
            {
                default:
                    break;
                case 0:
                    anim.Play("SmithTaking");
                    break;
                case 1:
                    anim.Play("Smith2Taking");
                    break;
                case 2:
                    anim.Play("Smith3Taking");
                    break;
                case 3:
                    anim.Play("Smith4Taking");
                    break;
                case 4:
                    anim.Play("Smith05Taking");
                    break;
                case 5:
                    // During the fair, type 5 uses a fair taking clip. No other type changes here.
                    if (Singleton<GameHandler>.Instance.IsFair())
                    {
                        anim.Play("FairSmithTaking");
                        return;
                    }
                    anim.Play("Smith6Taking");
                    break;
                case 6:
                    anim.Play("Smith7Taking");
                    break;
                case 7:
                    anim.Play("Smith8Taking");
                    break;
            }
        }
        else
        {

            // The plain walking branch runs when no ill, product, food or book flag is set.
            // carrying together with carryInt then decides between the walking, carrying and logs
            // clips.
            if (sleep > 20 && satiety > 20)
            {
                if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
                {
                    if (type == 0)
                    {
                        // The override ignores carryInt and the pickaxe, so a type 0 worker
                        // carrying logs during the holiday plays the general carrying clip.
                        anim.Play(carrying ? "OscarCarrying" : "OscarWalk");
                        return;
                    }
                }
                switch (type)
                {
                    default:
                        break;
                    case 0:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            // The son clip plays only for type 0, in the tutorial flag and the
                            // Tutorial scene together, and it replaces carrying clips too.
                            if (Singleton<GameHandler>.Instance.tutorial)
                            {
                                if (SceneManager.GetActiveScene().name == "Tutorial")
                                {
                                    anim.Play("SonWalk");
                                    // This break ends the method here, and neither the carrying
                                    // check nor the pickaxe check below is reached.
                                    break;
                                }
                            }
                            if (carrying)
                            {
                                // carryInt 0 selects the general carrying clip and 1 selects logs.
                                // Any other value plays nothing.
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("SmithCarrying");
                                        break;
                                    case 1:
                                        anim.Play("LogsWalk");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("SmithWalk");
                            }
                            break;
                        }
                        // Reached only with a pickaxe equipped, since the block above always
                        // breaks out of the switch when no pickaxe is equipped.
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        // With a pickaxe, carryInt is ignored. Carrying logs or anything else
                        // plays the Mine carrying clip.
                        anim.Play(carrying ? "MineCarrying" : "MineWalk");
                        break;
                    case 1:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith2Carrying");
                                        break;
                                    case 1:
                                        anim.Play("Logs2Walk");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith2Walk");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine2Carrying" : "Mine2Walk");
                        break;
                    case 2:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith3Carrying");
                                        break;
                                    case 1:
                                        anim.Play("Logs3Walk");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith3Walk");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine3Carrying" : "Mine3Walk");
                        break;
                    case 3:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith4Carrying");
                                        break;
                                    case 1:
                                        anim.Play("Logs4Walk");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith4Walk");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine4Carrying" : "Mine4Walk");
                        break;
                    case 4:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith05Carrying");
                                        break;
                                    case 1:
                                        anim.Play("Logs5Walk");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith05Walk");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine5Carrying" : "Mine5Walk");
                        break;
                    case 5:
                        // During the fair, type 5 uses fair clips before the pickaxe check, so the
                        // pickaxe has no effect on it while rested. Tired type 5 has no fair
                        // override.
                        if (Singleton<GameHandler>.Instance.IsFair())
                        {
                            if (carrying)
                            {
                                // The fair carrying clip is the logs clip whatever value carryInt
                                // holds, and an unknown carryInt still plays it.
                                anim.Play("FairLogsWalk");
                            }
                            else
                            {
                                anim.Play("SmithFairWalking");
                            }
                            break;
                        }
                        // Outside the fair, type 5 follows the same pickaxe and carryInt rules as
                        // the other types.
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith6Carrying");
                                        break;
                                    case 1:
                                        anim.Play("Logs6Walk");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith6Walk");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine6Carrying" : "Mine6Walk");
                        break;
                    case 6:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith7Carrying");
                                        break;
                                    case 1:
                                        anim.Play("Logs7Walk");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith7Walk");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine7Carrying" : "Mine7Walk");
                        break;
                    case 7:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith8Carrying");
                                        break;
                                    case 1:
                                        anim.Play("Logs8Walk");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith8Walk");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine8Carrying" : "Mine8Walk");
                        break;
                }
            }
            else
            {
                // The tired branch has no son-clip check, so a tired type 0 worker in the Tutorial
                // scene plays the ordinary tired clips, unless the holiday or father-tutorial
                // override below applies.
                if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
                {
                    if (type == 0)
                    {
                        // The tired override, like the rested one, ignores carryInt and the
                        // pickaxe for type 0.
                        anim.Play(carrying ? "OscarCarryingTired" : "OscarWalkTired");
                        return;
                    }
                }
                // Tired type 5 has no fair override, so during the fair a tired type 5 worker uses
                // the normal Smith6 or Mine6 tired clips.
                switch (type)
                {
                    default:
                        break;
                    case 0:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("SmithCarryingTired");
                                        break;
                                    case 1:
                                        anim.Play("LogsWalkTired");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("SmithWalkTired");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "MineCarryingTired" : "MineWalkTired");
                        break;
                    case 1:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith2CarryingTired");
                                        break;
                                    case 1:
                                        anim.Play("Logs2WalkTired");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith2WalkTired");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine2CarryingTired" : "Mine2WalkTired");
                        break;
                    case 2:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith3CarryingTired");
                                        break;
                                    case 1:
                                        anim.Play("Logs3WalkTired");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith3WalkTired");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine3CarryingTired" : "Mine3WalkTired");
                        break;
                    case 3:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith4CarryingTired");
                                        break;
                                    case 1:
                                        anim.Play("Logs4WalkTired");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith4WalkTired");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine4CarryingTired" : "Mine4WalkTired");
                        break;
                    case 4:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith05CarryingTired");
                                        break;
                                    case 1:
                                        anim.Play("Logs5WalkTired");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith05WalkTired");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine5CarryingTired" : "Mine5WalkTired");
                        break;
                    case 5:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith6CarryingTired");
                                        break;
                                    case 1:
                                        anim.Play("Logs6WalkTired");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith6WalkTired");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine6CarryingTired" : "Mine6WalkTired");
                        break;
                    case 6:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith7CarryingTired");
                                        break;
                                    case 1:
                                        anim.Play("Logs7WalkTired");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith7WalkTired");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine7CarryingTired" : "Mine7WalkTired");
                        break;
                    case 7:
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE)
                        {
                            if (carrying)
                            {
                                switch (carryInt)
                                {
                                    default:
                                        break;
                                    case 0:
                                        anim.Play("Smith8CarryingTired");
                                        break;
                                    case 1:
                                        anim.Play("Logs8WalkTired");
                                        break;
                                }
                            }
                            else
                            {
                                anim.Play("Smith8WalkTired");
                            }
                            break;
                        }
                        if (equipment.equipmentType != EquipmentTypes.PICKAXE) break;
                        anim.Play(carrying ? "Mine8CarryingTired" : "Mine8WalkTired");
                        break;
                }
            }
        }
    }
    /// <summary>
    /// The selected worker shows the chosen material while no menu is open, or at any time in
    /// either tutorial. Everyone else shows shownmat or defmat by the shown flag.
    /// </summary>
    void SpriteColorController()
    {
        // chosenSmith is compared by reference with this component. With a menu open outside both
        // tutorials, even the chosen worker falls back to shownmat or defmat.
        if ((!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.tutorial
            || Singleton<GameHandler>.Instance.IsFatherTutorial()) && Singleton<GameHandler>.Instance.chosenSmith == this) SR.material = chosenmat;
        else SR.material = shown ? shownmat : defmat;
    }
    /// <summary>
    /// Works out the walking speed. The stored speed is always overwritten by the sleep bands, so
    /// only the bands, the carrying and ladder divisors and the drunk factor decide the result. For
    /// example, sleep 80 carrying with STRONG gives 1.5 / 1.75 ≈ 0.857, and DRUNK then gives ≈ 0.6.
    /// </summary>
    float SpeedController()
    {
        float finalSpeed = speed;
        // An open dialogue returns a fixed 1.5 before sleep, carrying or modifiers are applied, so
        // a drunk or loaded worker still moves at full pace while a dialogue is up.
        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
        {
            // The dialogue speed equals the top sleep band, so a worker with sleep above 70 who is
            // not carrying moves at the same pace with or without a dialogue.
            return 1.5f;
        }
        // Bands use strict ">". Sleep 70 gives 1.25 and sleep 35 gives 1.
        if (sleep > 70) finalSpeed = 1.5f;
        else if (sleep > 35) finalSpeed = 1.25f;
        else finalSpeed = 1;


        // Distance to a point on the ladder's x at the worker's own y is never negative, so "<= 0"
        // holds only when the worker is exactly on the ladder's x. Slightly off-centre climbing
        // falls through to the ordinary carrying rule below.
        if (state == States.CLIMBING && ladder != null && Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x, transform.position.y)) <= 0)
        {
            // On the ladder this replaces the trait-based carry divisor. For example, sleep 50
            // carrying gives 1.25 / 3 ≈ 0.417.
            if (carrying) finalSpeed /= 3;
            else finalSpeed /= 2;
        }
        else if (carrying)
        {
            // For example, sleep 40 with WEAK gives 1.25 / 2.25 ≈ 0.556, and with any trait other
            // than STRONG or WEAK it gives 1.25 / 2 = 0.625.
            if (trait.type == TraitsType.STRONG) finalSpeed /= 1.75f;
            else if (trait.type == TraitsType.WEAK) finalSpeed /= 2.25f;
            else finalSpeed /= 2;
        }

        // Applied last, so it scales every branch above. For example, 1 becomes 0.7.
        if (HasModifier(ModifiersType.DRUNK)) finalSpeed *= .7f;

        // Outside a dialogue, the lowest possible result is sleep 35 or below, carrying exactly on
        // the ladder's x and drunk: 1 / 3 × 0.7 ≈ 0.233. The highest is sleep above 70, not
        // carrying and sober: 1.5.
        return finalSpeed;
    }
    /// <summary>
    /// SpeedController, SalaryController, SleepController and the GOODCARPENTER check all rely on
    /// this lookup.
    /// </summary>
    public bool HasModifier(ModifiersType modifier)
    {
        // Null-safe for both the list and its entries. A missing list counts as having no
        // modifier.
        if (modifiers != null && modifiers.Find(x => x != null && x.type == modifier) != null) return true;
        return false;
    }
    /// <summary>
    /// Returns true only when the worker has this exact trait and the roll passes. Traits without a
    /// case here never proc.
    /// </summary>
    public bool TraitProcced(TraitsType _trait)
    {
        // trait?.type gives null for a missing trait, and null never equals a TraitsType, so a
        // worker with no trait never procs.
        if (trait?.type == _trait) switch (_trait)
            {
                case TraitsType.ABSENTMINDED:
                    // Range(1, 101) on ints returns 1 to 100, so "<= 10" is a 10% chance. 15 and
                    // 25 below are 15% and 25%.
                    return UnityEngine.Random.Range(1, 101) <= 10 ? true : false;
                case TraitsType.DARKPAST:
                    return UnityEngine.Random.Range(1, 101) <= 15 ? true : false;
                case TraitsType.HUNTSMAN:
                    return UnityEngine.Random.Range(1, 101) <= 25 ? true : false;
            }
        // This is reached when the trait does not match, or when it matches but is not one of the
        // three traits above.
        return false;
    }
    /// <summary>
    /// The timer drops 5 units per real second, so 9000 units is one check every 1800 seconds of
    /// play.
    /// </summary>
    private void SalaryController()
    {
        // Time.deltaTime is scaled time, so a time scale of 0 freezes this timer, and a time scale
        // of 2 makes checks come twice as often.
        salaryTimer -= Time.deltaTime * 5;
        if (salaryTimer <= 0)
        {
            // The timer is reset before the early returns, so each skipped check still waits a
            // full period before the next one.
            salaryTimer = 9000f;
            // While plot is set, the worker with this name never reaches SetScot or the hasSalary
            // reset below.
            if (name == "Arthur" && plot) return;
            // When a check is skipped because hasSalary is set, the flag is only cleared. SetScot
            // runs at the next check, one full period later, unless another condition blocks it
            // then.
            if (hasSalary || HasModifier(ModifiersType.PUNISHED) || SerializedSingleton<SpellsHandler>.Instance.HasFirstSpell(FactionsEnum.BANDITS))
            {
                if (hasSalary) hasSalary = false;
                return;
            }
            // SetScot is reached only when hasSalary is clear, the worker is not PUNISHED and the
            // first BANDITS spell is not active. For example, a worker flagged at one check is
            // cleared there and reaches SetScot at the next check if nothing else blocks it.
            Singleton<FactionScript>.Instance.SetScot(this);
        }
    }
    /// <summary>
    /// The salary is 10 plus twice the summed GetBasicLevel of all skills. For example, levels 3, 4
    /// and 5 give 10 + 24 = 34. With no skills it is 10.
    /// </summary>
    public void CalculateSalary()
    {
        int totalLevel = 0;
        // Every entry in skillLevels is counted, so duplicate skill types each add their level.
        foreach (SkillLevel skill in skillLevels)
        {
            totalLevel += skill.GetBasicLevel();
        }
        // Each level point adds 2 to the salary, so raising one skill from 4 to 5 raises the
        // salary by 2.
        salary = 10 + (totalLevel * 2);
        // This runs after the formula, so this named plot worker always ends at 0 whatever the
        // levels.
        if(plot && name == "Arthur") salary = 0;
    }
    /// <summary>
    /// Emotion 1 is always set. The annoyance amount then depends on the trait.
    /// </summary>
    public void Annoyed()
    {
        SetEmotions(1);
        // GREEDY and SELFLESS are the only traits with their own annoyance amounts. Every other
        // trait takes the default of 1 in the else branch.
        if (trait.type == TraitsType.GREEDY)
        {
            // GREEDY workers take four times the usual annoyance.
            AnnoyanceController(4);
        }
        else if (trait.type == TraitsType.SELFLESS)
        {
            // Range(0, 2) on ints returns 0 or 1, so SELFLESS workers take annoyance half the
            // time.
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                AnnoyanceController(1);
            }
        }
        else
        {
            AnnoyanceController(1);
        }
    }
    /// <summary>
    /// Drains sleep over time. It is paused while the worker sleeps, during the tutorial, and while
    /// a dialogue menu is open.
    /// </summary>
    void SleepController()
    {
        if (state != States.SLEEPING && !Singleton<GameHandler>.Instance.tutorial)
        {
            // Only a dialogue menu pauses the drain. An open menu of any other type lets sleep
            // keep falling.
            if (!(Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DIALOGUE))
            {
                // With delta 25 and a 210 timer, one sleep point is lost every 8.4 seconds. While
                // mining, delta is 30, so every 7 seconds.
                sleepDelta = 25;
                if (state == SmithScript.States.MINING) sleepDelta = 30;
                // The modifiers stack multiplicatively. For example, poisoned and drunk while
                // mining gives 30 × 2 × 1.3 = 78, one point every ≈ 2.7 seconds.
                if (HasModifier(ModifiersType.FULL)) sleepDelta /= 1.5f;
                if (HasModifier(ModifiersType.POISONED)) sleepDelta *= 2;
                // At rest with VIGOROUS, delta is 25 / 1.25 = 20, so a point falls every 10.5
                // seconds. SLEEPY gives 31.25, so a point falls every ≈ 6.7 seconds.
                if (trait.type == TraitsType.VIGOROUS) sleepDelta /= 1.25f;
                if (trait.type == TraitsType.SLEEPY) sleepDelta *= 1.25f;
                if (HasModifier(ModifiersType.DRUNK)) sleepDelta *= 1.3f;
                // The countdown uses scaled time. For example, FULL alone at rest gives a delta of
                // 25 / 1.5 ≈ 16.7, so a point falls every 12.6 seconds.
                sleeptimer -= Time.deltaTime * sleepDelta;
                if (sleeptimer <= 0)
                {
                    // At most one point is lost per call, because the timer is reset to a fixed
                    // value below and any overshoot past zero is not carried over.
                    sleep--;
                    // This is checked after the decrement, so health regenerates only if sleep is
                    // still 90 or above after losing the point.
                    if (sleep >= 90 && satiety >= 90 && hp < maxhp) hp++;
                    // This threshold matches the tired cut in WalkingAnimation, so at sleep 20 the
                    // worker gets the tired clips and EXHAUSTED at the same time.
                    if (sleep <= 20)
                    {
                        // The guard keeps EXHAUSTED from being added twice. AutoSleepController
                        // still runs on every tick at or below 20.
                        if (!HasModifier(ModifiersType.EXHAUSTED)) AddModifier(ModifiersType.EXHAUSTED, false);
                        AutoSleepController(false);
                    }
                    if (HasModifier(ModifiersType.GOODCARPENTER))
                    {
                        if (workObject != null && workObject.GetComponent<FurnitureScript>().state == FurnitureTypes.WOODWORKBENCH)
                        {
                            // A GOODCARPENTER at a wood workbench waits 420 instead of 210, which
                            // halves the sleep drain there. This assumes workObject has a
                            // FurnitureScript.
                            sleeptimer = 420f;
                        }
                        else
                        {
                            // A GOODCARPENTER with no workObject, or at any furniture other than a
                            // wood workbench, uses the normal 210.
                            sleeptimer = 210f;
                        }
                    }
                    else
                    {
                        sleeptimer = 210f;
                    }
                    // This runs before the clamp, so annoyance fires once as sleep passes 1 on its
                    // way to 0, and not on every later tick at 0.
                    if (sleep == 1) AnnoyanceController(1);
                    // This clamp keeps sleep from going negative, so the tired and speed checks
                    // elsewhere never see a value below 0.
                    if (sleep <= 0) sleep = 0;
                }

            }


        }
    }
    /// <summary>
    /// Re-runs ChangeEquipment every 0.75 seconds of scaled time, not every frame.
    /// </summary>
    void EquipmentController()
    {
        equipmentTimer -= Time.deltaTime;
        if (equipmentTimer <= 0)
        {
            ChangeEquipment();
            // The timer is reset to a fixed 0.75 after the call, so any overshoot past zero is
            // dropped and a long frame does not cause a second call.
            equipmentTimer = .75f;
        }
    }
    /// <summary>
    /// The last entry of preferredEquipment wins. With an empty list the worker gets the first item
    /// of GameHandler.equipment, and the bonus loop reads whatever equipment holds after that call.
    /// </summary>
    public void UpdateEquipment()
    {
        if (preferredEquipment.Count > 0)
        {
            // The chosen entry is read, not removed, so preferredEquipment keeps its contents and
            // the same item is picked again next time.
            equipment = preferredEquipment[preferredEquipment.Count - 1];
        }
        else
        {
            // Index 0 is read without a count check, so GameHandler.equipment needs at least one
            // item whenever preferredEquipment is empty.
            Singleton<GameHandler>.Instance.GiveEquipment(Singleton<GameHandler>.Instance.equipment[0], this);
        }
        // Each skill type takes its bonus from one equipment field. Skills of any other type keep
        // their previous bonus.
        for (int i = 0; i < skillLevels.Count; i++)
        {
            // Skill names and bonus fields do not line up by name. IRON reads workBonus, ORE reads
            // mineBonus and LOGS reads sawBonus.
            if (skillLevels[i].type == SkillType.IRON) skillLevels[i].SetBonusLevel(equipment.workBonus);
            if (skillLevels[i].type == SkillType.GRIND) skillLevels[i].SetBonusLevel(equipment.grindBonus);
            if (skillLevels[i].type == SkillType.MELT) skillLevels[i].SetBonusLevel(equipment.meltBonus);

            if (skillLevels[i].type == SkillType.ORE) skillLevels[i].SetBonusLevel(equipment.mineBonus);
            if (skillLevels[i].type == SkillType.WOOD) skillLevels[i].SetBonusLevel(equipment.woodBonus);
            if (skillLevels[i].type == SkillType.LOGS) skillLevels[i].SetBonusLevel(equipment.sawBonus);
        }
        // The equipment panel is refreshed only for the worker currently selected.
        if (Singleton<GameHandler>.Instance.chosenSmith == this) SerializedSingleton<InterfaceHandler>.Instance.UpdateSmithEquipment(this);
        // ChangeEquipment runs last, after the bonuses and the panel are updated.
        // EquipmentController also calls it every 0.75 seconds, so any change made here is applied
        // again on that timer.
        ChangeEquipment();
    }

}
