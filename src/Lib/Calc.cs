using System.Collections.Generic;

namespace Lib {
    /// <summary>
    /// Random numbers, and a lottery without repetition: StartLottery(n) puts the numbers 0..n-1
    /// in the draw, RemoveLottery takes out those already in use, GetLottery draws one of the rest
    /// and EndLottery clears the draw.
    /// </summary>
    public class Calc {
        private static Calc m_Instance = null;
        private static System.Random s_Random = new System.Random();

        private List<int> m_LotteryList = new List<int>();            // 抽選中の番号

        public static Calc GetInstance() {
            if (m_Instance == null) {
                m_Instance = new Calc();
            }
            return m_Instance;
        }
        private Calc() { }

        //==============================================================
        // 抽選（重複禁止）
        //==============================================================
        //* 0～num-1 を抽選に入れる
        public void StartLottery(int num) {
            m_LotteryList.Clear();
            for (int i = 0; i < num; i++) {
                m_LotteryList.Add(i);
            }
        }
        //* 使用中の番号を抽選から外す（抽選に無い番号は無視）
        public void RemoveLottery(int no) {
            m_LotteryList.Remove(no);
        }
        //* 残りの番号から１つ選ぶ（残りが無ければ -1）
        public int GetLottery() {
            if (m_LotteryList.Count == 0) {
                return -1;
            }
            return m_LotteryList[GetRand(m_LotteryList.Count)];
        }
        public void EndLottery() {
            m_LotteryList.Clear();
        }

        //==============================================================
        // 乱数
        //==============================================================
        //* 0～max-1
        public static int GetRand(int max) {
            if (max <= 0) {
                return 0;
            }
            return s_Random.Next(max);
        }
        //* min～max
        public static float GetRand(float min, float max) {
            return min + (float)s_Random.NextDouble() * (max - min);
        }
        //* 0～99
        public static int GetRand100() {
            return GetRand(100);
        }
        //* 0～999
        public static int GetRand1000() {
            return GetRand(1000);
        }
        //* min～max（maxを含む）
        public static int GetRandInc(int min, int max) {
            return min + GetRand(max - min + 1);
        }
        //* rate/max の確率で成功
        public static bool IsRandSucceed(int rate, int max) {
            return GetRand(max) < rate;
        }
    }
}
