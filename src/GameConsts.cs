/*
 * Collects the game's fixed tuning values and the static tables and formulas built from them. The
 * static constructor fills the Skins array and the CottontailTeemoSet bundle once, before the
 * class is first used, pricing most skins as multiples of WinGold. GetReward draws a random gold
 * amount, and GetWinnerLP and GetLoserLP compute ladder point changes from both players' points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameConsts
{
    /// <summary>
    /// Pairs a localized skin name, built by Strings.StringData from a language-to-text map, with
    /// its gold cost.
    /// </summary>
    public class SkinData
    {
        public Strings.StringData SkinName;
        public int Cost;

        public SkinData(Dictionary<SystemLanguage, string> SkinNames, int Cost)
        {
            SkinName = new Strings.StringData(SkinNames);
            this.Cost = Cost;
        }
    }
    
    public static SkinData[] Skins;

    public static SkinData CottontailTeemoSet;

    public const int MailMaximum = 100;
    public const float ChatTimer = 5;
    public const float TimeOfTurn = 20f;
    public const int BoxGenerateTurn = 3;
    public static Vector3 BlueTowerRespawn = new Vector3(-0.42f, -4.05f, 0);
    public static Vector3 RedTowerRespawn = new Vector3(0.28f, 4.09f, 0);

    public const float TeemoHP = 4;
    public const float TowerDamage = 1;
    public const float VeigarDamage = 2;
    public const float EzrealDamage = 1;
    public const float MushroomDamage = 1;
    public const int MushroomLife = 4;

    public const float TeemoOutOfBush = 1f;
    public const float TeemoInSight = 0.7f;
    public const float TeemoOnTheBush = 0f;

    public const int WinGold = 100;
    public const int LoseGold = 50;
    public const int ChangeUserNameCost = 10000;
    public const int RemoveAdsCost = 100000;
    public const int PenaltyLP = -30;

    static GameConsts()
    {
        // Costs use WinGold multiples, so with WinGold at 100 the Panda skin costs 2500 and the
        // Dinosaur skin 10000; the last two entries use a flat 9999999.
        Skins = new SkinData[]
        {
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Classic Teemo"},
                {SystemLanguage.Korean, "기본 스킨"} }, 0),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Panda Teemo"},
                {SystemLanguage.Korean, "판다 티모"} }, 25 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "EsTeemo"},
                {SystemLanguage.Korean, "에스티모"} }, 25 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Astronaut Teemo"},
                {SystemLanguage.Korean, "우주비행사 티모"} }, 50 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Cottontail Teemo"},
                {SystemLanguage.Korean, "복실 복실 티모"} }, 50 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Cottontail Teemo (Blue)"},
                {SystemLanguage.Korean, "복실 복실 티모 (파랑)"} }, 20 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Cottontail Teemo (Pink)"},
                {SystemLanguage.Korean, "복실 복실 티모 (분홍)"} }, 20 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Cottontail Teemo (Green)"},
                {SystemLanguage.Korean, "복실 복실 티모 (초록)"} }, 20 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Cottontail Teemo (Violet)"},
                {SystemLanguage.Korean, "복실 복실 티모 (보라)"} }, 20 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Cottontail Teemo (Cow)"},
                {SystemLanguage.Korean, "복실 복실 티모 (소)"} }, 20 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Super Teemo"},
                {SystemLanguage.Korean, "슈퍼 티모"} }, 50 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Police Teemo"},
                {SystemLanguage.Korean, "경찰 티모"} }, 50 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "I'm a BANANA"},
                {SystemLanguage.Korean, "암 어 버내너"} }, 50 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Dinosaur Teemo"},
                {SystemLanguage.Korean, "공룡 티모"} }, 100 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Little Devil Teemo"},
                {SystemLanguage.Korean, "작은 악마 티모"} }, 100 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Omega Squad Teemo"},
                {SystemLanguage.Korean, "오메가 분대 티모"} }, 100 * WinGold),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Big Head Teemo"},
                {SystemLanguage.Korean, "대두 티모"} }, 9999999),
            new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Ant Teemo"},
                {SystemLanguage.Korean, "개미 티모"} }, 9999999),
        };

        // The bundle is priced at 130 * 100 = 13000 gold and is kept outside the Skins array.
        CottontailTeemoSet = new SkinData(new Dictionary<SystemLanguage, string>{
                {SystemLanguage.English, "Cottontail Teemo Pack"},
                {SystemLanguage.Korean, "복실 복실 티모 세트"} }, 130 * WinGold);
    }

    public static int GetReward()
    {
        int randomGold = 0;

        // Random.Range with floats returns a value in [0, 100], so the thresholds give about 40%
        // for 50 gold, 32.5% for 100, 15% for 150, 5.5% for 200, 4.5% for 300, 1.5% for 400 and 1%
        // for 500.
        float randomValue = UnityEngine.Random.Range(0f, 100f);
        if (randomValue < 40)
        {
            randomGold = GameConsts.LoseGold;
        }
        else if (randomValue < 72.5)
        {
            randomGold = 100;
        }
        else if(randomValue < 87.5)
        {
            randomGold = 150;
        }
        else if(randomValue < 93)
        {
            randomGold = 200;
        }
        else if(randomValue < 97.5)
        {
            randomGold = 300;
        }
        else if(randomValue < 99)
        {
            randomGold = 400;
        }
        else
        {
            randomGold = 500;
        }
        return randomGold;
    }

    public static int GetWinnerLP(int myLP, int oppLP, bool isUnranked)
    {
        if (isUnranked)
            return LoseGold;

        // The rating gap is divided by LoseGold (50) with integer division, truncating toward
        // zero, then clamped to -2..2: a gap of 150 gives 3 then 2, a gap of -120 gives -2, and
        // gaps under 50 either way give 0.
        int lpModifier = Mathf.Clamp((oppLP - myLP) / LoseGold, -2, 2);
        
        // Lower brackets reward beating stronger opponents more: below 500 a positive modifier
        // counts triple and a negative one single, so myLP 400 against 550 gives 23 + 2*3 = 29,
        // and against 300 gives 23 - 2 = 21.
        if(myLP < 500)
        {
            return 23 + lpModifier * ((lpModifier > 0) ? 3 : 1);
        }
        else if(myLP < 1000)
        {
            return 20 + lpModifier * ((lpModifier > 0) ? 3 : 1);
        }
        else if(myLP < 1500)
        {
            return 18 + lpModifier * ((lpModifier > 0) ? 2 : 2);
        }
        else if(myLP < 2000)
        {
            return 15 + lpModifier * ((lpModifier > 0) ? 2 : 2);
        }
        else if(myLP < 2500)
        {
            return 8 + lpModifier * ((lpModifier > 0) ? 1 : 1); // 6 ~ 10
        }
        else if (myLP < 3000)
        {
            // From 2500 up the gain is flat and the gap modifier is ignored.
            return 4;
        }
        else
        {
            return 2;
        }
    }

    public static int GetLoserLP(int myLP, int oppLP, bool isUnranked)
    {
        if (isUnranked)
            return PenaltyLP;

        // Same gap modifier as GetWinnerLP; results are negative, and a stronger opponent shrinks
        // the loss: myLP 400 losing to 550 gives -15 + 2*3 = -9, losing to 300 gives -15 - 2 =
        // -17.
        int lpModifier = Mathf.Clamp((oppLP - myLP) / LoseGold, -2, 2);

        if (myLP < 500)
        {
            return -15 + lpModifier * ((lpModifier > 0) ? 3 : 1);
        }
        else if (myLP < 1000)
        {
            return -12 + lpModifier * ((lpModifier > 0) ? 3 : 1);
        }
        else if (myLP < 1500)
        {
            return -10 + lpModifier * ((lpModifier > 0) ? 2 : 2);
        }
        else if (myLP < 2000)
        {
            return -10 + lpModifier * ((lpModifier > 0) ? 2 : 2);
        }
        else if (myLP < 2500)
        {
            return -5 + lpModifier * ((lpModifier > 0) ? 1 : 1);
        }
        else if (myLP < 3000)
        {
            // From 2500 up the loss is flat and ignores the gap.
            return -2;
        }
        else
        {
            return -3;
        }
    }
}
