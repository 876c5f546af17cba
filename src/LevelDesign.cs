/*
 * Stores a hard-coded beat chart in static lists and answers per-beat queries against it. Init
 * fills five pairs of lists, one pair per lane, and sets the checkpoint beats and the end beat.
 * GetCheckpoint and GetSpikeChanges read lists that stay null until Init runs, and GetEnd compares
 * against EndPoint, which is 0 until then. GetSpikeChanges maps a lane number to its pair of lists
 * and turns whether the beat is listed, or whether a beat two either side is listed, into a code
 * from 0 to 3. GetCheckpoint and GetEnd are plain membership and equality tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RhythmGame
{
    /// <summary>
    /// All state lives in static fields shared by every caller. Calling Init again replaces each
    /// list with a newly built one rather than adding to the old ones.
    /// </summary>
    class LevelDesign
    {
        /// <summary>
        /// Beat at which GetEnd reports true: 1065 after InitCheckPoints runs, 0 before that.
        /// </summary>
        public static int EndPoint;
        /// <summary>
        /// Beats for which GetCheckpoint reports true; null until Init runs.
        /// </summary>
        public static List<int> checkpoints;

        /// <summary>
        /// Per-lane entries: lane 0 uses beep, 1 bass, 2 bang, 3 melody and 4 bing, as chosen in
        /// GetSpikeChanges. An entry gives code 1 on its own beat, code 3 two beats after it and
        /// code 2 two beats before it.
        /// </summary>
        public static List<int> beepList, bassList, bangList, melodyList, bingList;
        /// <summary>
        /// Per-lane beats tested before the entry lists. Every one holds 1067, which gives code 2
        /// because it is above 1000, and the lower beats in them give code 3.
        /// </summary>
        public static List<int> beepOnList, bassOnList, bangOnList, melodyOnList, bingOnList;

        /// <summary>
        /// Each helper writes only its own fields, so the order of these calls does not change the
        /// resulting data.
        /// </summary>
        public static void Init()
        {
            InitBang();
            InitBass();
            InitBeep();
            InitBing();
            InitMelody();
            InitCheckPoints();
        }
        /// <summary>
        /// With checkpoints at 250, 500 and 750, GetCheckpoint(500) is true and GetCheckpoint(501)
        /// is false.
        /// </summary>
        private static void InitCheckPoints()
        {
            EndPoint = 1065;    //second number from song's chart
            
            checkpoints = new List<int>();
            checkpoints.Add(250);
            checkpoints.Add(500);
            checkpoints.Add(750);

        }
        /// <summary>
        /// True only when beat is one of the checkpoint beats; throws if Init has not built the
        /// list yet.
        /// </summary>
        public static bool GetCheckpoint(int beat)
        {
            if (checkpoints.Contains(beat)) return true;
            else return false;
        }
        /// <summary>
        /// Only an exact match counts, so a caller that never passes exactly 1065 never gets true.
        /// </summary>
        public static bool GetEnd(int beat)
        {
            if (beat == EndPoint)return true;
            else return false;
        }
        /// <summary>
        /// Returns a code from 0 to 3 for one lane at one beat. Lanes outside 0 to 4 match no case,
        /// keep both lists empty and always get 0. Lanes 0 to 4 throw before Init because their
        /// lists are still null.
        /// </summary>
        public static int GetSpikeChanges(int lane, int beat)
        {
            // These empty lists matter only when no case matches, because each case replaces both
            // references.
            List<int> fullList = new List<int>();
            List<int> onList = new List<int>();
            switch (lane)
            {
                case 0: fullList = beepList; onList = beepOnList; break;
                case 1: fullList = bassList; onList = bassOnList; break;
                case 2: fullList = bangList; onList = bangOnList; break;
                case 3: fullList = melodyList; onList = melodyOnList; break;
                case 4: fullList = bingList; onList = bingOnList; break;
            }

            // The checks run in order and the first hit wins. Bass example: beat 37 is on the on
            // list and not above 1000, so 3. Beat 1067 is on the on list and above 1000, so 2.
            // Beat 60 is an entry, so 1. Beat 62 has 60 two beats earlier, so 3. Beat 58 has 60
            // two beats later, so 2. Beat 61 gets 0. A beat that is itself an entry gets 1 even if
            // a neighbour is two away. A beat that is two after one entry and two before another
            // gets 3.
            if (beat > 1000 && onList.Contains(beat)) return 2;
            else if (onList.Contains(beat)) return 3;
            else if (fullList.Contains(beat)) return 1;
            else if (fullList.Contains(beat - 2)) return 3;
            else if (fullList.Contains(beat + 2)) return 2;
            else return 0;
        }
        private static void InitBass()
        {
            bassList = new List<int>();
            bassOnList = new List<int>();

            // On lane 1, beat 37 gives code 3 and beat 1067 gives code 2.
            bassOnList.Add(37);
            bassOnList.Add(1067);

            bassList.Add(60);
            bassList.Add(72);
            bassList.Add(84);
            bassList.Add(108);
            bassList.Add(132);
            bassList.Add(145);
            bassList.Add(168);
            bassList.Add(189);
            bassList.Add(216);
            bassList.Add(240);
            bassList.Add(264);
            bassList.Add(288);
            bassList.Add(294);
            bassList.Add(312);
            bassList.Add(336);
            bassList.Add(360);
            bassList.Add(396);
            bassList.Add(408);
            bassList.Add(420);
            bassList.Add(432);
            bassList.Add(444);
            bassList.Add(468);
            bassList.Add(492);
            bassList.Add(526);
            bassList.Add(545);
            bassList.Add(551);
            bassList.Add(570);
            bassList.Add(591);
            bassList.Add(601);
            bassList.Add(642);
            bassList.Add(650);
            bassList.Add(672);
            bassList.Add(684);
            bassList.Add(696);
            bassList.Add(711);
            bassList.Add(721);
            bassList.Add(738);
            bassList.Add(762);
            bassList.Add(786);
            bassList.Add(810);
            bassList.Add(840);
            bassList.Add(864);
            bassList.Add(886);
            bassList.Add(912);
            bassList.Add(925);
            bassList.Add(960);
            bassList.Add(985);
            // Entries above 1000, such as 1010, still give code 1, because the above-1000 rule
            // applies only to on-list beats.
            bassList.Add(1010);
            bassList.Add(1024);
            bassList.Add(1034);
            bassList.Add(1046);
        }
        /// <summary>
        /// Fills lane 0 with on beats 90 and 1067 and entries from 104 to 1048.
        /// </summary>
        private static void InitBeep()
        {
            beepList = new List<int>();
            beepOnList = new List<int>();

            beepOnList.Add(90);
            beepOnList.Add(1067);

            // Beat 104 is also in the bing and bang lists. Each lane is queried on its own, so a
            // shared beat yields a code on each of those lanes.
            beepList.Add(104);
            beepList.Add(114);
            beepList.Add(133);
            beepList.Add(151);
            beepList.Add(168);
            beepList.Add(179);
            beepList.Add(210);
            beepList.Add(228);
            beepList.Add(248);
            beepList.Add(260);
            beepList.Add(277);
            beepList.Add(300);
            beepList.Add(324);
            beepList.Add(348);
            beepList.Add(378);
            beepList.Add(409);
            beepList.Add(424);
            beepList.Add(433);
            beepList.Add(446);
            beepList.Add(457);
            beepList.Add(480);
            beepList.Add(493);
            beepList.Add(504);
            beepList.Add(529);
            beepList.Add(541);
            beepList.Add(552);
            beepList.Add(565);
            beepList.Add(576);
            beepList.Add(599);
            beepList.Add(612);
            beepList.Add(629);
            beepList.Add(648);
            beepList.Add(672);
            beepList.Add(697);
            beepList.Add(721);
            beepList.Add(747);
            beepList.Add(769);
            beepList.Add(794);
            beepList.Add(802);
            beepList.Add(816);
            beepList.Add(841);
            beepList.Add(864);
            beepList.Add(892);
            beepList.Add(924);
            beepList.Add(949);
            beepList.Add(972);
            beepList.Add(996);
            beepList.Add(1014);
            beepList.Add(1033);
            beepList.Add(1048);
        }
        /// <summary>
        /// Fills lane 4. Its last entry, 1060, makes beat 1062 give code 3 and beat 1058 give code
        /// 2 on this lane.
        /// </summary>
        private static void InitBing()
        {
            bingList = new List<int>();
            bingOnList = new List<int>();

            bingOnList.Add(79);
            bingOnList.Add(1067);

            bingList.Add(85);
            bingList.Add(104);
            bingList.Add(116);
            bingList.Add(132);
            bingList.Add(144);
            bingList.Add(161);
            bingList.Add(180);
            bingList.Add(209);
            bingList.Add(228);
            bingList.Add(237);
            bingList.Add(252);
            bingList.Add(264);
            bingList.Add(276);
            bingList.Add(288);
            bingList.Add(308);
            bingList.Add(324);
            bingList.Add(348);
            bingList.Add(372);
            bingList.Add(408);
            bingList.Add(428);
            bingList.Add(444);
            bingList.Add(456);
            bingList.Add(468);
            bingList.Add(492);
            bingList.Add(504);
            bingList.Add(528);
            bingList.Add(552);
            bingList.Add(576);
            bingList.Add(600);
            bingList.Add(618);
            bingList.Add(630);
            bingList.Add(646);
            bingList.Add(656);
            bingList.Add(666);
            bingList.Add(679);
            bingList.Add(691);
            bingList.Add(703);
            bingList.Add(725);
            bingList.Add(739);
            bingList.Add(769);
            bingList.Add(791);
            bingList.Add(810);
            bingList.Add(822);
            bingList.Add(835);
            bingList.Add(858);
            bingList.Add(883);
            bingList.Add(945);
            bingList.Add(972);
            bingList.Add(1009);
            bingList.Add(1025);
            bingList.Add(1032);
            bingList.Add(1045);
            bingList.Add(1054);
            bingList.Add(1060);
        }
        /// <summary>
        /// Fills lane 2, whose on list holds beat 0, so GetSpikeChanges(2, 0) gives 3. The adds to
        /// the two lists are interleaved, which has no effect because each list is only tested with
        /// Contains.
        /// </summary>
        private static void InitBang()
        {
            bangList = new List<int>();
            bangOnList = new List<int>();

            bangOnList.Add(0);
            
            // With entry 1, beat 1 on lane 2 gives 1 and beat 3 gives 3.
            bangList.Add(1);
            bangList.Add(9);
            bangList.Add(17);

            bangOnList.Add(1067);

            bangList.Add(32);
            bangList.Add(44);
            bangList.Add(56);
            bangList.Add(68);
            bangList.Add(80);
            bangList.Add(104);
            bangList.Add(112);
            bangList.Add(119);
            bangList.Add(140);
            bangList.Add(152);
            bangList.Add(159);
            bangList.Add(172);
            bangList.Add(180);
            bangList.Add(192);
            bangList.Add(204);
            bangList.Add(224);
            bangList.Add(238);
            bangList.Add(250);
            bangList.Add(274);
            bangList.Add(286);
            bangList.Add(308);
            bangList.Add(322);
            bangList.Add(331);
            bangList.Add(342);
            bangList.Add(354);
            bangList.Add(370);
            bangList.Add(378);
            bangList.Add(390);
            bangList.Add(402);
            bangList.Add(414);
            bangList.Add(426);
            bangList.Add(450);
            bangList.Add(462);
            bangList.Add(477);
            bangList.Add(489);
            bangList.Add(501);
            bangList.Add(519);
            bangList.Add(531);
            bangList.Add(549);
            bangList.Add(561);
            bangList.Add(570);
            // A value added twice counts the same as once, since only membership is tested.
            bangList.Add(582);
            bangList.Add(582);
            bangList.Add(597);
            bangList.Add(609);
            bangList.Add(621);
            bangList.Add(645);
            bangList.Add(662);
            bangList.Add(675);
            bangList.Add(687);
            bangList.Add(699);
            bangList.Add(717);
            bangList.Add(735);
            bangList.Add(753);
            bangList.Add(765);
            bangList.Add(783);
            bangList.Add(795);
            bangList.Add(813);
            bangList.Add(825);
            bangList.Add(844);
            bangList.Add(913);
            bangList.Add(922);
            bangList.Add(936);
            bangList.Add(948);
            bangList.Add(972);
            bangList.Add(985);
            bangList.Add(993);
            bangList.Add(1008);
            bangList.Add(1014);
            bangList.Add(1024);
            bangList.Add(1037);
        }
        /// <summary>
        /// Fills lane 3 with on beats 111 and 1067 and entries from 127 to 1045.
        /// </summary>
        private static void InitMelody()
        {
            melodyList = new List<int>();
            melodyOnList = new List<int>();

            melodyOnList.Add(111);
            melodyOnList.Add(1067);

            melodyList.Add(127);
            melodyList.Add(135);
            melodyList.Add(147);
            melodyList.Add(166);
            melodyList.Add(180);
            melodyList.Add(202);
            melodyList.Add(228);
            melodyList.Add(250);
            melodyList.Add(261);
            melodyList.Add(276);
            melodyList.Add(302);
            melodyList.Add(309);
            melodyList.Add(324);
            melodyList.Add(345);
            melodyList.Add(357);
            melodyList.Add(372);
            melodyList.Add(390);
            melodyList.Add(402);
            melodyList.Add(420);
            melodyList.Add(432);
            melodyList.Add(456);
            melodyList.Add(480);
            melodyList.Add(504);
            melodyList.Add(529);
            melodyList.Add(552);
            melodyList.Add(576);
            melodyList.Add(600);
            melodyList.Add(618);
            melodyList.Add(625);
            melodyList.Add(648);
            melodyList.Add(673);
            melodyList.Add(708);
            melodyList.Add(735);
            melodyList.Add(756);
            melodyList.Add(775);
            melodyList.Add(792);
            melodyList.Add(816);
            melodyList.Add(837);
            melodyList.Add(864);
            melodyList.Add(883);
            melodyList.Add(925);
            melodyList.Add(950);
            melodyList.Add(960);
            melodyList.Add(984);
            melodyList.Add(1009);
            melodyList.Add(1023);
            melodyList.Add(1033);
            melodyList.Add(1045);
        }
    }
}
