/*
 * Builds mission tasks from a hard-coded table. GetTask looks up a set level from 0 to 48 and a
 * task index from 0 to 2, fills in an event kind, display text, target value, rating and two
 * flags, then wraps them in a MissionTask. Levels above 48 are folded back onto sets 40 to 48 by
 * one recursive call that also carries a loop count. On that pass the rating is overwritten, and
 * score-type targets, along with the number in their text, are multiplied by twice the loop count.
 * The set level is then restored to the caller's value before the task is built, and inputs with
 * no matching entry fall through to default values.
 */
using UnityEngine;
using System;

/// <summary>
/// Static lookup over a fixed table. Every set in the table defines exactly three tasks, at indexes
/// 0, 1 and 2.
/// </summary>
public class MissionFactory
{
    //total number of level sets
    public static int MaxLevelSets = 130;

    /// <summary>
    /// Empty constructor: GetTask is static, so no instance is needed to read tasks.
    /// </summary>
    public MissionFactory()
    {
    }

    /// <summary>
    /// Returns the task for one set level and task index. _loop is honoured only when
    /// _missionSetLevel is 48 or below; above 48 the method ignores the given _loop, computes its
    /// own and recurses once with a level from 40 to 48. Sets are tested with independent if blocks
    /// rather than else-if, so every comparison runs, but at most one set block and one task block
    /// can match. Input with no matching block, such as a negative level or an index of 3, returns
    /// the defaults declared below.
    /// </summary>
    public static MissionTask GetTask(int _missionSetLevel, int _taskIndex, int _loop)
    {
        // Default when no set or task block matches. The task is still constructed and returned
        // with this event, so out-of-range input yields a task object rather than an error.
        MissionTask.MissionEvents missionEvent = MissionTask.MissionEvents.None;
        // Must stay in step with missionValue: for score tasks the loop branch searches this text
        // for the target's digits and swaps them, so each score text has to contain the value
        // exactly as float ToString prints it.
        string missionText = string.Empty;
        // A float so it can be scaled in the loop branch. Every table entry is a whole number, so
        // ToString prints it without a decimal point, which the text replacement relies on.
        float missionValue = 0;
        // Stays 0 for unmatched input unless _loop is positive, in which case the loop branch
        // overwrites it with 11 or 12.
        float rating = 0;
        // Passed to MissionTask unchanged. Across the whole table, every entry whose text says "in
        // total" sets this true and every "in one run" entry sets it false.
        bool quantityCanEvolve = false;
        // Not handed to MissionTask; it only decides whether the loop branch multiplies the
        // target. Every Score, ScoreNoCoin and ScoreRageMode entry sets it, and no other event
        // does.
        bool isScoreTask = false;

        /*-------------------------------------------------------------------------------------------------------------------
         * S E T   1
         * i =0
         *-------------------------------------------------------------------------------------------------------------------
        */

        //Setindex=0
        if (_missionSetLevel == 0)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Set 0 ratings are 33, 33 and 34, summing to 100. Like every per-run entry, this
                // score task leaves quantityCanEvolve false.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 300;
                missionText = "Score 300 Points in one run";
                rating = 33;
                quantityCanEvolve = false;
                // Marks the entry for loop scaling, but the fold only replays sets 40 to 48, so
                // here it has an effect only if a caller passes a positive _loop directly.
                isScoreTask = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Counted across runs, so the flag is true, matching the "in total" wording.
                missionEvent = MissionTask.MissionEvents.Jump;
                missionValue = 20;
                missionText = "Jump 20 times in total";
                rating = 33;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.CollectBooster;
                missionValue = 2;
                missionText = "Collect 2 Boosters in total";
                rating = 34;
                quantityCanEvolve = true;
            }
        }

        //Setindex=1
        if (_missionSetLevel == 1)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Set 1 also sums its ratings to 100 (33 + 33 + 34); from set 2 onward the per-set
                // totals are smaller.
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 500;
                missionText = "Collect 500 Coins in total";
                rating = 33;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.Slide;
                missionValue = 15;
                missionText = "Slide 15 times in total";
                rating = 33;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // UseRageMode starts as a one-use total here; later sets turn it into per-run
                // targets.
                missionEvent = MissionTask.MissionEvents.UseRageMode;
                missionValue = 1;
                missionText = "Use Rage Mode 1 time";
                rating = 34;
                quantityCanEvolve = true;
            }
        }

        //Setindex=2
        if (_missionSetLevel == 2)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Sets 2 to 7 use ratings 16, 17 and 17, a per-set total of 50.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 1000;
                missionText = "Score 1000 Points in one run";
                rating = 16;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // SmashPoliceVehicle returns with rising targets: 10, 30, 40, 50 and 60 as totals
                // in sets 6, 17, 22, 28 and 36, and 15 in one run in set 38.
                missionEvent = MissionTask.MissionEvents.SmashPoliceVehicle;
                missionValue = 5;
                missionText = "Smash 5 Police Vehicles in Rage Mode in total";
                rating = 17;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.BuyScoreBooster;
                missionValue = 1;
                missionText = "Buy 1 Score Booster";
                rating = 17;
                quantityCanEvolve = true;
            }
        }

        //Setindex=3
        if (_missionSetLevel == 3)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // SlideBarierSlide totals double through sets 3, 15, 23 and 27 (20, 40, 80, 160),
                // then set 34 asks for 200 and set 46 for 30 in one run.
                missionEvent = MissionTask.MissionEvents.SlideBarierSlide;
                missionValue = 20;
                missionText = "Slide under 20 Barriers in total";
                rating = 16;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.CollectMagnet;
                missionValue = 3;
                missionText = "Pick up 3 Magnets in total";
                rating = 17;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Per-run GroundPound entry. Sets 8, 16, 21, 31, 37 and 48 use the same event as a
                // cumulative count, and set 46 as another per-run target.
                missionEvent = MissionTask.MissionEvents.GroundPound;
                missionValue = 3;
                missionText = "Ground-pound 3 Police Vehicles in one run";
                rating = 17;
                quantityCanEvolve = false;
            }
        }

        //Setindex=4
        if (_missionSetLevel == 4)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Per-run Score targets climb 300, 1000, 2000, 3000 and 4000 through sets 0, 2, 4,
                // 8 and 14.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 2000;
                missionText = "Score 2000 Points in one run";
                rating = 16;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // CollectCoinWithMagnet stays per-run through set 34 (30, 100, 200, 300, 400,
                // 500); set 39 holds its one total-count entry, at 600.
                missionEvent = MissionTask.MissionEvents.CollectCoinWithMagnet;
                missionValue = 30;
                missionText = "Collect 30 Coins with a Magnet in one run";
                rating = 17;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // CollectInstaRage appears here as a total and again in set 40 as a per-run target
                // of 3.
                missionEvent = MissionTask.MissionEvents.CollectInstaRage;
                missionValue = 2;
                missionText = "Collect 2 Insta-Rage boosters in total";
                rating = 17;
                quantityCanEvolve = true;
            }
        }

        //Set index = 5
        if (_missionSetLevel == 5)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // UpgradeBooster appears only in this entry.
                missionEvent = MissionTask.MissionEvents.UpgradeBooster;
                missionValue = 1;
                missionText = "Upgrade 1 booster";
                rating = 16;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // SmashTram totals go 1, 3, 5, 6 and 10 across sets 5, 12, 22, 29 and 35.
                missionEvent = MissionTask.MissionEvents.SmashTram;
                missionValue = 1;
                missionText = "Smash 1 Tram in Rage Mode";
                rating = 17;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // First JumpOverBarier entry; the event recurs with larger totals in sets 14, 19,
                // 26 and 33.
                missionEvent = MissionTask.MissionEvents.JumpOverBarier;
                missionValue = 15;
                missionText = "Jump over 15 barriers in total";
                rating = 17;
                quantityCanEvolve = true;
            }
        }

        //Set index = 6
        if (_missionSetLevel == 6)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Coin totals rise 500, 1000, 2000, 4000, 5000, 6000 and 8000 across sets 1, 6,
                // 11, 18, 22, 29 and 35. From set 37 the Coin entries become per-run instead
                // (1000, 1500, 2000).
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 1000;
                missionText = "Collect 1000 Coins in total";
                rating = 16;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.SmashPoliceVehicle;
                missionValue = 10;
                missionText = "Smash 10 Police Vehicles in total";
                rating = 17;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Same event as set 0 task 2, but scoped to one run, so, like other per-run
                // entries, quantityCanEvolve is false.
                missionEvent = MissionTask.MissionEvents.CollectBooster;
                missionValue = 3;
                missionText = "Collect 3 Boosters in one run";
                rating = 17;
                quantityCanEvolve = false;
            }
        }

        //Set index = 7
        if (_missionSetLevel == 7)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // CollectBigBuck appears here as a total and again in set 43 as a per-run target
                // of 2.
                missionEvent = MissionTask.MissionEvents.CollectBigBuck;
                missionValue = 1;
                missionText = "Collect 1 Big Buck";
                rating = 16;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // SmashLorry returns with totals of 4 and 5 in sets 20 and 28, and 3 in one run in
                // set 43.
                missionEvent = MissionTask.MissionEvents.SmashLorry;
                missionValue = 1;
                missionText = "Smash 1 Lorry in Rage Mode";
                rating = 17;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // CollectKeyCard targets after this: 2, 3 per run, 5, 10, 4 per run, 6, 6 and 20
                // in sets 13, 18, 24, 30, 36, 40, 45 and 47.
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                missionValue = 1;
                missionText = "Collect 1 Keycard";
                rating = 17;
                quantityCanEvolve = true;
            }
        }

        //Set index = 8
        if (_missionSetLevel == 8)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Sets 8 to 19 rate each task 11, except that sets 10, 13, 16 and 19 give task 2 a
                // rating of 12, for a total of 34 instead of 33.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 3000;
                missionText = "Score 3000 points in one run";
                rating = 11;
                quantityCanEvolve = false;
                isScoreTask = true;
            }

            //task 1
            if (_taskIndex == 1)
            {
                // Same event as the per-run entry in set 3, here as a cumulative count with
                // quantityCanEvolve true.
                missionEvent = MissionTask.MissionEvents.GroundPound;
                missionValue = 5;
                missionText = "Ground-pound 5 Police Vehicles in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Jump totals double from set 0 (20) to here (40), then go 80, 160 and 200 in sets
                // 17, 24 and 29; set 41 asks for 100 in one run.
                missionEvent = MissionTask.MissionEvents.Jump;
                missionValue = 40;
                missionText = "Jump 40 times in total";
                rating = 11;
                quantityCanEvolve = true;
            }
        }

        //Set index = 9
        if (_missionSetLevel == 9)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // All three set 9 entries are per-run, so the whole set leaves quantityCanEvolve
                // false.
                missionEvent = MissionTask.MissionEvents.CollectBooster;
                missionValue = 6;
                missionText = "Collect 6 Boosters in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.CollectCoinWithMagnet;
                missionValue = 100;
                missionText = "Collect 100 Coins with Magnets in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // UseRageMode per-run targets grow by one: 2 here, then 3, 4 and 5 in sets 18, 27
                // and 32.
                missionEvent = MissionTask.MissionEvents.UseRageMode;
                missionValue = 2;
                missionText = "Use Rage Mode 2 times in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
        }

        //Set index = 10
        if (_missionSetLevel == 10)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // UseSaveMe appears three times, all as cumulative counts: 2 here, 8 in set 24 and
                // 4 in set 40.
                missionEvent = MissionTask.MissionEvents.UseSaveMe;
                missionValue = 2;
                missionText = "Use Save Me 2 times in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // ScoreNoCoin per-run targets: 1500 here, then 3000, 4000, 7500 and 10000 in sets
                // 20, 30, 45 and 47. Each is flagged as a score task.
                missionEvent = MissionTask.MissionEvents.ScoreNoCoin;
                missionValue = 1500;
                missionText = "Score 1500 points without collecting coins in one run";
                rating = 11;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.CollectBooster;
                missionValue = 10;
                missionText = "Pick up 10 Boosters in total";
                // Rating 12 gives set 10 a total of 34.
                rating = 12;
                quantityCanEvolve = true;
            }
        }

        //Set index = 11
        if (_missionSetLevel == 11)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // BuyHeadStart totals go 2, 3, 5 and 7 across sets 11, 16, 25 and 31.
                missionEvent = MissionTask.MissionEvents.BuyHeadStart;
                missionValue = 2;
                missionText = "Buy 2 Headstarts in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 2000;
                missionText = "Collect 2000 Coins in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // RunNoBooster appears only here. It is not flagged as a score task, so even a
                // looped call would leave the 1000 unchanged.
                missionEvent = MissionTask.MissionEvents.RunNoBooster;
                missionValue = 1000;
                missionText = "Run 1000 meters without using boosters";
                rating = 11;
                quantityCanEvolve = false;
            }
        }

        //Set index = 12
        if (_missionSetLevel == 12)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // SmashTram in Rage Mode, second step of its total-count series (1, 3, 5, 6, 10).
                missionEvent = MissionTask.MissionEvents.SmashTram;
                missionValue = 3;
                missionText = "Smash 3 Trams in Rage Mode in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // UseScoreBooster counts: 2 in total here, 3 in total in set 19, 3 in one run in
                // set 25 and 10 in total in set 32.
                missionEvent = MissionTask.MissionEvents.UseScoreBooster;
                missionValue = 2;
                missionText = "Use 2 Score Boosters in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // The only Score-event entry counted across runs, so it is the only Score task
                // with both quantityCanEvolve and isScoreTask true.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 10000;
                missionText = "Score 10000 Points in total";
                rating = 11;
                quantityCanEvolve = true;
                isScoreTask = true;
            }
        }

        //Set index = 13
        if (_missionSetLevel == 13)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // SmashSwatVan appears here with a target of 2 and in set 41 with 10, both as
                // totals.
                missionEvent = MissionTask.MissionEvents.SmashSwatVan;
                missionValue = 2;
                missionText = "Smash 2 Swat Vans in Rage Mode in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                missionValue = 2;
                missionText = "Collect 2 Keycards in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // ScoreRageMode totals rise 500, 1000, 1500, 2500 and 10000 through sets 13, 19,
                // 26, 33 and 42; set 39 is its only per-run entry, at 5000.
                missionEvent = MissionTask.MissionEvents.ScoreRageMode;
                missionValue = 500;
                missionText = "Score 500 Points from Rage Mode in total";
                rating = 12;
                quantityCanEvolve = true;
                isScoreTask = true;
            }
        }

        //Set index = 14
        if (_missionSetLevel == 14)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // UseInstaRage targets: 2 in total here, 2 in one run in set 17 and 10 in total in
                // set 39.
                missionEvent = MissionTask.MissionEvents.UseInstaRage;
                missionValue = 2;
                missionText = "Use 2 Insta-Rage boosters in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 4000;
                missionText = "Score 4000 Points in one run";
                rating = 11;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // JumpOverBarier totals run 15, 30, 60, 120 and 150 through sets 5, 14, 19, 26 and
                // 33; set 44 asks for 50 in one run.
                missionEvent = MissionTask.MissionEvents.JumpOverBarier;
                missionValue = 30;
                missionText = "Jump over 30 barriers in total";
                rating = 11;
                quantityCanEvolve = true;
            }
        }

        //Set index = 15
        if (_missionSetLevel == 15)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // UseCoinMultiplier counts: 2 in total here, 2 in one run in set 21, 5 in total in
                // set 28 and 4 in total in set 38.
                missionEvent = MissionTask.MissionEvents.UseCoinMultiplier;
                missionValue = 2;
                missionText = "Collect 2 Coin Multipliers in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // OpenMysteryBox totals: 4, 6, 10, 12 and 14 in sets 15, 21, 25, 35 and 42; set 31
                // is its only per-run entry, at 3.
                missionEvent = MissionTask.MissionEvents.OpenMysteryBox;
                missionValue = 4;
                missionText = "Open 4 Mystery Boxes in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.SlideBarierSlide;
                missionValue = 40;
                missionText = "Slide under 40 Barriers in total";
                rating = 11;
                quantityCanEvolve = true;
            }
        }

        //Set index = 16
        if (_missionSetLevel == 16)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Cumulative GroundPound target of 10; set 48 task 2 uses the same event, value
                // and text.
                missionEvent = MissionTask.MissionEvents.GroundPound;
                missionValue = 10;
                missionText = "Ground-pound 10 Police Vehicles in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.BuyHeadStart;
                missionValue = 3;
                missionText = "Buy 3 Headstarts";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.CollectCoinWithMagnet;
                missionValue = 200;
                missionText = "Collect 200 Coins with Magnets in one run";
                // Rating 12 gives set 16 a total of 34.
                rating = 12;
                quantityCanEvolve = false;
            }
        }

        //Set index = 17
        if (_missionSetLevel == 17)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Jump total of 80, double the 40 of set 8.
                missionEvent = MissionTask.MissionEvents.Jump;
                missionValue = 80;
                missionText = "Jump 80 times in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.SmashPoliceVehicle;
                missionValue = 30;
                missionText = "Smash 30 Police Vehicles in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Per-run version of the set 14 UseInstaRage target, so quantityCanEvolve is false
                // here.
                missionEvent = MissionTask.MissionEvents.UseInstaRage;
                missionValue = 2;
                missionText = "Use 2 Insta-Rage boosters in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
        }

        //Set index = 18
        if (_missionSetLevel == 18)
        {
            //task 0
            if (_taskIndex == 0)
            {
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 4000;
                missionText = "Collect 4000 Coins in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Second step of the per-run UseRageMode series (2, 3, 4, 5).
                missionEvent = MissionTask.MissionEvents.UseRageMode;
                missionValue = 3;
                missionText = "Use Rage Mode 3 times in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // The first per-run keycard target; the earlier CollectKeyCard entries are totals.
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                missionValue = 3;
                missionText = "Collect 3 Keycards in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
        }

        //Set index = 19
        if (_missionSetLevel == 19)
        {
            //task 0
            if (_taskIndex == 0)
            {
                missionEvent = MissionTask.MissionEvents.JumpOverBarier;
                missionValue = 60;
                missionText = "Jump over 60 barriers in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // ScoreRageMode total of 1000, doubled from set 13, with both flags true.
                missionEvent = MissionTask.MissionEvents.ScoreRageMode;
                missionValue = 1000;
                missionText = "Score 1000 Points from Rage Mode in total";
                rating = 11;
                quantityCanEvolve = true;
                isScoreTask = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.UseScoreBooster;
                missionValue = 3;
                missionText = "Use 3 Score Boosters in total";
                // Rating 12 gives set 19 a total of 34, closing the 11-and-12 band that began at
                // set 8.
                rating = 12;
                quantityCanEvolve = true;
            }
        }

        //Set index = 20
        if (_missionSetLevel == 20)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Sets 20 to 31 use ratings 8, 8 and 9, a total of 25 per set.
                missionEvent = MissionTask.MissionEvents.CollectBooster;
                missionValue = 20;
                missionText = "Pick up 20 Boosters in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Per-run ScoreNoCoin of 3000, doubled from set 10.
                missionEvent = MissionTask.MissionEvents.ScoreNoCoin;
                missionValue = 3000;
                missionText = "Score 3000 points without collecting coins in one run";
                rating = 8;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // SmashLorry total of 4; set 28 raises it to 5.
                missionEvent = MissionTask.MissionEvents.SmashLorry;
                missionValue = 4;
                missionText = "Smash 4 Lorries in Rage Mode in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 21
        if (_missionSetLevel == 21)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // OpenMysteryBox total of 6, up from 4 in set 15.
                missionEvent = MissionTask.MissionEvents.OpenMysteryBox;
                missionValue = 6;
                missionText = "Open 6 Mystery Boxes in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Per-run counterpart of the set 15 total, with the same target of 2.
                missionEvent = MissionTask.MissionEvents.UseCoinMultiplier;
                missionValue = 2;
                missionText = "Collect 2 Coin Multipliers in one run";
                rating = 8;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // GroundPound total of 20, doubled from set 16.
                missionEvent = MissionTask.MissionEvents.GroundPound;
                missionValue = 20;
                missionText = "Ground-pound 20 Police Vehicles in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 22
        if (_missionSetLevel == 22)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Third step of the SmashTram totals (1, 3, 5, 6, 10).
                missionEvent = MissionTask.MissionEvents.SmashTram;
                missionValue = 5;
                missionText = "Smash 5 Trams in Rage Mode in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 5000;
                missionText = "Collect 5000 Coins in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Rage Mode smash total of 40, between 30 in set 17 and 50 in set 28.
                missionEvent = MissionTask.MissionEvents.SmashPoliceVehicle;
                missionValue = 40;
                missionText = "Smash 40 Police Vehicles in Rage Mode in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 23
        if (_missionSetLevel == 23)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Per-run Score targets resume at 5000 here, then 6000 in set 27, 10000 in set 34
                // and 12000 in set 37.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 5000;
                missionText = "Score 5000 Points in one run";
                rating = 8;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.CollectCoinWithMagnet;
                // Per-run magnet coin target of 300, between 200 in set 16 and 400 in set 30.
                missionValue = 300;
                missionText = "Collect 300 Coins with Magnet in one run";
                rating = 8;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.SlideBarierSlide;
                missionValue = 80;
                missionText = "Slide under 80 Barriers in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 24
        if (_missionSetLevel == 24)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Keycard total of 5, up from 2 in set 13.
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                missionValue = 5;
                missionText = "Collect 5 Keycards in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // UseSaveMe total of 8, higher than the later 4 in set 40.
                missionEvent = MissionTask.MissionEvents.UseSaveMe;
                missionValue = 8;
                missionText = "Use Save Me 8 times in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.Jump;
                missionValue = 160;
                missionText = "Jump 160 times in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 25
        if (_missionSetLevel == 25)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // The only per-run UseScoreBooster entry, so unlike its total-count siblings it
                // leaves quantityCanEvolve false.
                missionEvent = MissionTask.MissionEvents.UseScoreBooster;
                missionValue = 3;
                missionText = "Use 3 Score Boosters in one run";
                rating = 8;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.BuyHeadStart;
                missionValue = 5;
                missionText = "Buy 5 Headstarts in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Mystery box total of 10, up from 6 in set 21.
                missionEvent = MissionTask.MissionEvents.OpenMysteryBox;
                missionValue = 10;
                missionText = "Open 10 Mystery Boxes in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 26
        if (_missionSetLevel == 26)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // ScoreRageMode total of 1500, a score task whose flags are both true.
                missionEvent = MissionTask.MissionEvents.ScoreRageMode;
                missionValue = 1500;
                missionText = "Score 1500 Points from Rage Mode in total";
                rating = 8;
                quantityCanEvolve = true;
                isScoreTask = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.JumpOverBarier;
                missionValue = 120;
                missionText = "Jump over 120 barriers in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Per-run booster target of 10, up from 6 in set 9.
                missionEvent = MissionTask.MissionEvents.CollectBooster;
                missionValue = 10;
                missionText = "Collect 10 Boosters in one run";
                rating = 9;
                quantityCanEvolve = false;
            }
        }

        //Set index = 27
        if (_missionSetLevel == 27)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Per-run UseRageMode target of 4, between 3 in set 18 and 5 in set 32.
                missionEvent = MissionTask.MissionEvents.UseRageMode;
                missionValue = 4;
                missionText = "Use Rage Mode 4 times in one run";
                rating = 8;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.SlideBarierSlide;
                missionValue = 160;
                missionText = "Slide under 160 Barriers in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Per-run Score target of 6000, one step above set 23's 5000.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 6000;
                missionText = "Score 6000 Points in one run";
                rating = 9;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
        }

        //Set index = 28
        if (_missionSetLevel == 28)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Rage Mode smash total of 50, up from 40 in set 22.
                missionEvent = MissionTask.MissionEvents.SmashPoliceVehicle;
                missionValue = 50;
                missionText = "Smash 50 Police Vehicles in Rage Mode in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.SmashLorry;
                missionValue = 5;
                missionText = "Smash 5 Lorries in Rage Mode in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // UseCoinMultiplier total of 5, up from 2 in set 15.
                missionEvent = MissionTask.MissionEvents.UseCoinMultiplier;
                missionValue = 5;
                missionText = "Collect 5 Coin Multipliers in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 29
        if (_missionSetLevel == 29)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // The highest Jump total in the table.
                missionEvent = MissionTask.MissionEvents.Jump;
                missionValue = 200;
                missionText = "Jump 200 times in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 6000;
                missionText = "Collect 6000 Coins in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // SmashTram total of 6, between 5 in set 22 and 10 in set 35.
                missionEvent = MissionTask.MissionEvents.SmashTram;
                missionValue = 6;
                missionText = "Smash 6 Trams in Rage Mode in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 30
        if (_missionSetLevel == 30)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Per-run magnet coin target of 400, one step below set 34's 500.
                missionEvent = MissionTask.MissionEvents.CollectCoinWithMagnet;
                missionValue = 400;
                missionText = "Collect 400 Coins with Magnets in one run";
                rating = 8;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Per-run ScoreNoCoin of 4000, up from 3000 in set 20.
                missionEvent = MissionTask.MissionEvents.ScoreNoCoin;
                missionValue = 4000;
                missionText = "Score 4000 points without collecting coins in one run";
                rating = 8;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                // Rating 9 completes set 30's total of 25.
                missionValue = 10;
                missionText = "Collect 10 Keycards in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 31
        if (_missionSetLevel == 31)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // The only per-run OpenMysteryBox entry; every other mystery-box target is a
                // total.
                missionEvent = MissionTask.MissionEvents.OpenMysteryBox;
                missionValue = 3;
                missionText = "Open 3 Mystery Boxes in one run";
                rating = 8;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // GroundPound total of 40, doubled from set 21.
                missionEvent = MissionTask.MissionEvents.GroundPound;
                missionValue = 40;
                missionText = "Ground-pound 40 Police Vehicles in total";
                rating = 8;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // BuyHeadStart total of 7, the largest of its four entries.
                missionEvent = MissionTask.MissionEvents.BuyHeadStart;
                missionValue = 7;
                missionText = "Buy 7 Headstarts in total";
                rating = 9;
                quantityCanEvolve = true;
            }
        }

        //Set index = 32
        if (_missionSetLevel == 32)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Sets 32 to 36 use ratings 6, 7 and 7, a total of 20. UseHeadStart appears only
                // in this entry.
                missionEvent = MissionTask.MissionEvents.UseHeadStart;
                missionValue = 5;
                missionText = "Use Headstart 5 times in total";
                rating = 6;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Per-run UseRageMode target of 5, the last step of its 2 to 5 series.
                missionEvent = MissionTask.MissionEvents.UseRageMode;
                missionValue = 5;
                missionText = "Use Rage Mode 5 times in one run";
                rating = 7;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // UseScoreBooster total of 10, the largest of its entries.
                missionEvent = MissionTask.MissionEvents.UseScoreBooster;
                missionValue = 10;
                missionText = "Use 10 Score Boosters in total";
                rating = 7;
                quantityCanEvolve = true;
            }
        }

        //Set index = 33
        if (_missionSetLevel == 33)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // CollectBooster totals go 2, 10, 20 and 30 in sets 0, 10, 20 and here; per-run
                // targets are 3, 6 and 10 in sets 6, 9 and 26.
                missionEvent = MissionTask.MissionEvents.CollectBooster;
                missionValue = 30;
                missionText = "Collect 30 Boosters in total";
                rating = 6;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // ScoreRageMode total of 2500, up from 1500 in set 26.
                missionEvent = MissionTask.MissionEvents.ScoreRageMode;
                missionValue = 2500;
                missionText = "Score 2500 Points from Rage Mode in total";
                rating = 7;
                quantityCanEvolve = true;
                isScoreTask = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // JumpOverBarier total of 150, up from 120 in set 26.
                missionEvent = MissionTask.MissionEvents.JumpOverBarier;
                missionValue = 150;
                missionText = "Jump over 150 barriers in total";
                rating = 7;
                quantityCanEvolve = true;
            }
        }

        //Set index = 34
        if (_missionSetLevel == 34)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // SlideBarierSlide total of 200, up from 160 in set 27.
                missionEvent = MissionTask.MissionEvents.SlideBarierSlide;
                missionValue = 200;
                missionText = "Slide under 200 Barriers in total";
                rating = 6;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Same 10000 target as set 12 task 2, but per run, so quantityCanEvolve is false
                // here.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 10000;
                missionText = "Score 10000 Points in one run";
                rating = 7;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Per-run magnet coin target of 500, the last per-run entry for this event.
                missionEvent = MissionTask.MissionEvents.CollectCoinWithMagnet;
                missionValue = 500;
                missionText = "Collect 500 Coins with Magnets in one run";
                rating = 7;
                quantityCanEvolve = false;
            }
        }

        //Set index = 35
        if (_missionSetLevel == 35)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // The highest Coin total; the Coin entries after this are per-run targets.
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 8000;
                missionText = "Collect 8000 Coins in total";
                rating = 6;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // SmashTram total of 10, the largest of its series.
                missionEvent = MissionTask.MissionEvents.SmashTram;
                missionValue = 10;
                missionText = "Smash 10 Trams in Rage Mode in total";
                rating = 7;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // OpenMysteryBox total of 12, between 10 in set 25 and 14 in set 42.
                missionEvent = MissionTask.MissionEvents.OpenMysteryBox;
                missionValue = 12;
                missionText = "Open 12 Mystery Boxes in total";
                rating = 7;
                quantityCanEvolve = true;
            }
        }

        //Set index = 36
        if (_missionSetLevel == 36)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Rage Mode smash total of 60, the highest SmashPoliceVehicle target.
                missionEvent = MissionTask.MissionEvents.SmashPoliceVehicle;
                missionValue = 60;
                missionText = "Smash 60 Police Vehicles in Rage Mode in total";
                rating = 6;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Per-run keycard target of 4, after 3 in set 18.
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                missionValue = 4;
                missionText = "Collect 4 Keycards in one run";
                rating = 7;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Slide appears as a total of 15 in set 1 and 200 in set 48; this is the only
                // per-run Slide entry.
                missionEvent = MissionTask.MissionEvents.Slide;
                missionValue = 50;
                missionText = "Slide 50 times in one run";
                rating = 7;
                quantityCanEvolve = false;
            }
        }

        //Set index = 37
        if (_missionSetLevel == 37)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Sets 37 to 48 rate each task 11, except that sets 39, 42, 45 and 48 give task 2
                // a rating of 12, for totals of 33 or 34. Set 37 is never replayed by the fold,
                // which lands only on sets 40 to 48.
                missionEvent = MissionTask.MissionEvents.Score;
                missionValue = 12000;
                missionText = "Earn 12000 Score Points in one run";
                rating = 11;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // First per-run Coin target; sets 45 and 48 raise it to 1500 and 2000.
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 1000;
                missionText = "Collect 1000 Coins in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // GroundPound total of 50, the highest cumulative target for this event.
                missionEvent = MissionTask.MissionEvents.GroundPound;
                missionValue = 50;
                missionText = "Ground-pound 50 Police Vehicles in total";
                rating = 11;
                quantityCanEvolve = true;
            }
        }

        //Set index = 38
        if (_missionSetLevel == 38)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Per-run Rage Mode smash target, where every other SmashPoliceVehicle entry is a
                // total.
                missionEvent = MissionTask.MissionEvents.SmashPoliceVehicle;
                missionValue = 15;
                missionText = "Smash 15 Police Cars in Rage Mode in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // BuyInstaRage appears here with 3 and in set 44 with 2, both as totals.
                missionEvent = MissionTask.MissionEvents.BuyInstaRage;
                missionValue = 3;
                missionText = "Buy 3 Insta-Rage Boosters";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // UseCoinMultiplier total of 4, set between the targets of sets 21 and 28.
                missionEvent = MissionTask.MissionEvents.UseCoinMultiplier;
                missionValue = 4;
                missionText = "Collect 4 Coin Multiplier Boosters in total";
                rating = 11;
                quantityCanEvolve = true;
            }
        }

        //Set index = 39
        if (_missionSetLevel == 39)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Set 39 equals dynamicStartLevel but is never the fold's target: level 49 maps to
                // 40. So this score task is scaled only if a caller passes a positive _loop
                // directly.
                missionEvent = MissionTask.MissionEvents.ScoreRageMode;
                missionValue = 5000;
                missionText = "Earn 5000 Rage Mode points in one run";
                rating = 11;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // The one total-count CollectCoinWithMagnet entry, so quantityCanEvolve is true
                // here.
                missionEvent = MissionTask.MissionEvents.CollectCoinWithMagnet;
                missionValue = 600;
                missionText = "Magnetize 600 Coins in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Rating 12 gives set 39 a total of 34.
                missionEvent = MissionTask.MissionEvents.UseInstaRage;
                missionValue = 10;
                missionText = "Use 10 Insta-Rage boosters in total";
                rating = 12;
                quantityCanEvolve = true;
            }
        }

        //Set index = 40
        if (_missionSetLevel == 40)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Sets 40 to 48 form the repeating block: levels 49 to 57 replay them with loop 1,
                // levels 58 to 66 with loop 2, and so on. On replay, the values and texts of
                // non-score entries are reused unchanged.
                missionEvent = MissionTask.MissionEvents.CollectInstaRage;
                missionValue = 3;
                missionText = "Collect 3 Insta-Rage Boosters in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Same event, value and text as set 45 task 0.
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                missionValue = 6;
                missionText = "Collect 6 Keycards in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // UseSaveMe total of 4; on replays this target stays 4 because it is not a score
                // task.
                missionEvent = MissionTask.MissionEvents.UseSaveMe;
                missionValue = 4;
                missionText = "Use Save Me 4 times in total";
                rating = 11;
                quantityCanEvolve = true;
            }
        }

        //Set index = 41
        if (_missionSetLevel == 41)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // On loop passes 41 % 3 == 2, so this set's task 2 is rated 12 and the other two
                // tasks 11.
                missionEvent = MissionTask.MissionEvents.SmashSwatVan;
                missionValue = 10;
                missionText = "Smash 10 Swat Vans in Rage Mode in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // BuyScoreBooster appears here with 2 and in set 2 with 1, both as totals.
                missionEvent = MissionTask.MissionEvents.BuyScoreBooster;
                missionValue = 2;
                missionText = "Buy 2 Score Boosters in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Per-run Jump target, rated 11 in the table and 12 on loop passes.
                missionEvent = MissionTask.MissionEvents.Jump;
                missionValue = 100;
                missionText = "Jump 100 times in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
        }

        //Set index = 42
        if (_missionSetLevel == 42)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // CollectHeadStart appears here per run (2) and as a total in set 43 (5).
                missionEvent = MissionTask.MissionEvents.CollectHeadStart;
                missionValue = 2;
                missionText = "Collect 2 Headstart in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // OpenMysteryBox total of 14, the largest of its series; it is not scaled on
                // replay.
                missionEvent = MissionTask.MissionEvents.OpenMysteryBox;
                missionValue = 14;
                missionText = "Open 14 Mystery Boxes in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Score task inside the repeating block. At loop 1 (level 51) the 10000 becomes
                // 20000 in both value and text, and at loop 2 (level 60) it becomes 40000. Its
                // table rating of 12 drops to 11 on replay, because 42 % 3 == 0.
                missionEvent = MissionTask.MissionEvents.ScoreRageMode;
                missionValue = 10000;
                missionText = "Earn 10000 Rage Mode points in total";
                rating = 12;
                quantityCanEvolve = true;
                isScoreTask = true;
            }
        }

        //Set index = 43
        if (_missionSetLevel == 43)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // 43 % 3 == 1, so on loop passes all three set 43 tasks are rated 11, matching the
                // table.
                missionEvent = MissionTask.MissionEvents.CollectBigBuck;
                missionValue = 2;
                missionText = "Earn 2 Bucks in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Total-count CollectHeadStart, so quantityCanEvolve is true, unlike the per-run
                // entry in set 42.
                missionEvent = MissionTask.MissionEvents.CollectHeadStart;
                missionValue = 5;
                missionText = "Collect 5 Headstart Boosters in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Per-run SmashLorry target; the other lorry entries are totals.
                missionEvent = MissionTask.MissionEvents.SmashLorry;
                missionValue = 3;
                missionText = "Smash 3 Lorries in Rage Mode in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
        }

        //Set index = 44
        if (_missionSetLevel == 44)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // 44 % 3 == 2, so on loop passes task 2 here is rated 12 even though the table
                // rates it 11.
                missionEvent = MissionTask.MissionEvents.BuyInstaRage;
                missionValue = 2;
                missionText = "Buy 2 Insta-Rage Boosters";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Per-run magnet target of 3; set 46 asks for 10 in total.
                missionEvent = MissionTask.MissionEvents.CollectMagnet;
                missionValue = 3;
                missionText = "Collect 3 Magnets in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Per-run JumpOverBarier target; every earlier barrier-jump entry is a total.
                missionEvent = MissionTask.MissionEvents.JumpOverBarier;
                missionValue = 50;
                missionText = "Jump over 50 Barriers in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
        }

        //Set index = 45
        if (_missionSetLevel == 45)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Repeats set 40 task 1 exactly.
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                missionValue = 6;
                missionText = "Collect 6 Keycards in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Scaled on loops: level 54 replays set 45 with loop 1, turning 7500 into 15000
                // and rewriting the text to "Earn 15000 Score Points without collecting Coins in
                // one run".
                missionEvent = MissionTask.MissionEvents.ScoreNoCoin;
                missionValue = 7500;
                missionText = "Earn 7500 Score Points without collecting Coins in one run";
                rating = 11;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Not a score task, so the 1500 stays 1500 on every replay. Its rating of 12
                // becomes 11 on loop passes.
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 1500;
                missionText = "Collect 1500 Coins in one run";
                rating = 12;
                quantityCanEvolve = false;
            }
        }

        //Set index = 46
        if (_missionSetLevel == 46)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Per-run version of the SlideBarierSlide totals seen earlier.
                missionEvent = MissionTask.MissionEvents.SlideBarierSlide;
                missionValue = 30;
                missionText = "Slide under 30 Barriers in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Per-run GroundPound of 5, the same target as the total in set 8.
                missionEvent = MissionTask.MissionEvents.GroundPound;
                missionValue = 5;
                missionText = "Ground-pound 5 Police Vehicles in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // CollectMagnet total of 10, up from 3 in set 3.
                missionEvent = MissionTask.MissionEvents.CollectMagnet;
                missionValue = 10;
                missionText = "Collect 10 Magnets in total";
                rating = 11;
                quantityCanEvolve = true;
            }
        }

        //Set index = 47
        if (_missionSetLevel == 47)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // CollectScoreBooster appears only in this entry.
                missionEvent = MissionTask.MissionEvents.CollectScoreBooster;
                missionValue = 2;
                missionText = "Collect 2 Score Boosters in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // CollectKeyCard total of 20, the largest of its series.
                missionEvent = MissionTask.MissionEvents.CollectKeyCard;
                missionValue = 20;
                missionText = "Collect 20 Keycard in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Flagged false like the per-run entries, though its text lacks "in one run".
                // Level 65 replays it at loop 2: the value becomes 10000 × 4 = 40000.
                missionEvent = MissionTask.MissionEvents.ScoreNoCoin;
                missionValue = 10000;
                missionText = "Earn 10000 Score Points without collecting coins";
                rating = 11;
                quantityCanEvolve = false;
                isScoreTask = true;
            }
        }

        //Set index = 48
        if (_missionSetLevel == 48)
        {
            //task 0
            if (_taskIndex == 0)
            {
                // Per-run Coin target of 2000, the highest per-run Coin entry.
                missionEvent = MissionTask.MissionEvents.Coin;
                missionValue = 2000;
                missionText = "Earn 2000 Coins in one run";
                rating = 11;
                quantityCanEvolve = false;
            }
            //task 1
            if (_taskIndex == 1)
            {
                // Slide total of 200, up from 15 in set 1.
                missionEvent = MissionTask.MissionEvents.Slide;
                missionValue = 200;
                missionText = "Slide 200 times in total";
                rating = 11;
                quantityCanEvolve = true;
            }
            //task 2
            if (_taskIndex == 2)
            {
                // Highest static set. A level of exactly 48 takes the else branch below, not the
                // fold.
                missionEvent = MissionTask.MissionEvents.GroundPound;
                missionValue = 10;
                missionText = "Ground-pound 10 Police Vehicles in total";
                // Rated 12 in the table, but on loop passes 48 % 3 == 0, so it becomes 11.
                rating = 12;
                quantityCanEvolve = true;
            }
        }

        //END LEVELS

        //IN CASE WE GET PAST STATIC LEVELS, DEFINE FINAL LOOP SET

        //calculate maximum level
        int maxLevelCount = 48;
        // Size of the repeating block; with maxLevelCount it fixes which sets are replayed (48 - 9
        // + 1 = 40 through 48).
        int dynamicLevelCount = 9;
        // Evaluates to 39. The fold formula subtracts one more, so replays start at set 40, not
        // 39.
        int dynamicStartLevel = maxLevelCount - dynamicLevelCount;
        // Only levels strictly above 48 are folded. No table block matched them, so the locals
        // filled so far still hold their defaults and are not used on this path.
        if (_missionSetLevel > maxLevelCount)
        {
            // Both operands are int, so the division truncates before Mathf.Floor receives it. The
            // numerator is at least 9 here, so no negative rounding arises. Level 49: (49 - 40) /
            // 9 = 1; level 57: 17 / 9 = 1; level 58: 18 / 9 = 2.
            int loop = (int)Mathf.Floor((_missionSetLevel - dynamicStartLevel - 1) / dynamicLevelCount);
            // Steps back by loop blocks of 9, which lands in 40 to 48 for any level above 48: 49
            // becomes 40, 57 becomes 48 and 58 becomes 40.
            int curLevelSet = _missionSetLevel - (loop * dynamicLevelCount);
            // One recursive step: the folded level is at most 48, so the call takes the else
            // branch and does not recurse again. The caller's _loop is replaced by the computed
            // loop.
            return MissionFactory.GetTask(curLevelSet, _taskIndex, loop);
        }
        else
        {
            // Positive on the recursive pass for folded levels, or if a caller passes it directly;
            // with 0 or less, the table values are returned as they are.
            if (_loop > 0)
            {
                // Overwrites whatever rating the table set, including 0 for unmatched input.
                rating = 11;
                // Among the replayed sets 40 to 48 this picks 41, 44 and 47, whose task 2 gets 12,
                // so those sets total 34 on loop passes and the others 33.
                if (_missionSetLevel % 3 == 2 && _taskIndex == 2)
                {
                    rating = 12;
                }

                // Only score entries grow with the loop; counts such as jumps or keycards keep
                // their table target on every replay.
                if (isScoreTask)
                {
                    // The factor is twice the loop count, not a power: loop 1 doubles, loop 2
                    // quadruples and loop 3 multiplies by 6. Set 45 task 1 at loop 3 (level 72)
                    // gives 7500 × 6 = 45000.
                    int newMeterValue = Mathf.FloorToInt(missionValue * (_loop * 2));
                    // Must run before missionValue is overwritten, because the old value's digits
                    // are the search key. String.Replace swaps every occurrence of them, so
                    // "10000" in set 42's text becomes "20000" at loop 1.
                    missionText = missionText.Replace(missionValue.ToString(), newMeterValue.ToString());
                    // The int converts back to float; targets here stay far below 16777216, above
                    // which float stops holding every integer exactly.
                    missionValue = newMeterValue;
                }

                // Undoes the fold so the task reports the caller's level: set 40 at loop 1 goes
                // back to 49, and set 47 at loop 2 to 65. A direct call with level 5 and _loop 1
                // would report 14.
                _missionSetLevel += (_loop * dynamicLevelCount);
            }
        }
        // Argument order: event, text, value, rating, quantityCanEvolve, task index, level;
        // isScoreTask is not passed on. For folded levels this line runs inside the recursive
        // call, and the outer call returns that result from the fold branch.
        return new MissionTask(missionEvent, missionText, missionValue, rating, quantityCanEvolve, _taskIndex, _missionSetLevel);
    }
}
