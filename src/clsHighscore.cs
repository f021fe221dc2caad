/*
 * Keeps a ten-entry high-score table held in descending score order. isHighscore checks whether a
 * value would enter the table, setPoints writes a slot directly, and addPoints inserts a new entry
 * at its ranked position. Entries start zeroed, so any positive score qualifies until the table
 * fills.
 */
using System;

namespace IceCrush
{

    struct SScore
    {
        public string name;
        public uint score;
        public string time;
        public uint level;
    }

    class CHighscore
    {
        Game1 Game;
        public SScore[] score;
        public CHighscore(Game1 game)
        {
            Game = game;
            score = new SScore[10];
        }

        /// <summary>
        /// Returns true if any slot holds a lower score, meaning the value would rank.
        /// </summary>
        public bool isHighscore(uint value)
        {
            for (int i = 0; i < 10; i++)
            {
                if (score[i].score < value)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The index must be 0 to 9; the caller is responsible for keeping the order.
        /// </summary>
        public void setPoints(int index, string name, uint value, string time, uint level)
        {
            score[index].name = name;
            score[index].score = value;
            score[index].time = time;
            score[index].level = level;
        }

        public void addPoints(string name, uint value, float time, uint level)
        {
            for (int i = 0; i < 10; i++)
            {
                if (score[i].score == value && score[i].name == name)
                    if (score[i].time == ((uint)(Math.Abs(time / 60))).ToString() + " min " + ((int)(time % 60)).ToString() + " sec")
                        if (score[i].level == level)
                            return;

                if (score[i].score < value)
                {
                    SScore[] sortscore = new SScore[10];
                    for (int j = 0; j < 10; j++)
                    {
                        sortscore[j] = score[j];
                    }

                    // After slot i is overwritten, decrementing k makes each following slot take
                    // its predecessor, and the old last entry drops off. For example, adding 45 to
                    // 50, 40, 30 gives 50, 45, 40, 30.
                    for (int j = 0, k = 0; j < 10; j++, k++)
                    {
                        score[j] = sortscore[k];

                        if(j == i)
                        {
                            score[j].name = name;
                            score[j].score = value;
                            // Seconds are stored as text, so 125 becomes "2 min 5 sec".
                            score[j].time = ((uint)(time / 60)).ToString() + " min " + ((int)(time % 60)).ToString() + " sec";
                            score[j].level = level;
                            --k;
                        }
                    }
                    return;
                }
            }
        }
    }
}
