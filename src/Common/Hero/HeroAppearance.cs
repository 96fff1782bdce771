/*
 * Holds a hero's looks: body scale factors, camera and colour values, and integer style indices
 * for voice, nose, eyes, face, mouth, beard and hair. Randomize sets most of these from the
 * HeroData's appearanceSeed through Unity's global random generator, so the same seed and gender
 * give the same look each time. Afterwards it reseeds that generator from the clock. A static
 * constructor fills shared name tables for outfits, armor, hair, beards and faces from the string
 * table.
 */
using System;
using Helpers;

namespace Common.Hero
{
    public class HeroAppearance
    {
        public float ChestScale = 1f;

        public float WidthScale = 1f;

        public float LegScale = 1f;

        public float HeightScale = 1f;

        public float HeadScale = 1f;

        public float ArmScale = 1f;

        public float CameraDistance = 330f;

        public float Opacity = 1f;

        public float Saturation = 0.5f;

        public int VoiceType;

        public int NoseStyle;

        public float ShoulderOffset;

        public float SkinHue = 0.5f;

        public int EyeStyle;

        public int FaceShape;

        public int MouthStyle;

        public int BeardStyle;

        public int HairStyle;

        /// <summary>
        /// Set in Randomize from VoiceType and gender rather than drawn on its own.
        /// </summary>
        public HeroVoice Voice;

        public static int ArmorSlotA;
        public static int ArmorSlotB;
        public static int WeaponSlotA;
        public static int WeaponSlotB;
        public static int TrinketSlotA;
        public static int TrinketSlotB;
        public static int CapeSlot;
        public static int BootSlot;
        public static int GloveSlot;
        public static string[] OutfitNames;
        public static string[] ArmorNames;
        public static string[] HairNames;
        public static string[] BeardNames;
        public static string[] FaceNames;
        /// <summary>
        /// Runs once before the class is first used. FaceNames reuses five string-table ids that
        /// BeardNames also uses, so those entries share their text.
        /// </summary>
        static HeroAppearance()
        {
            string[] outfitNames = new string[5];
            outfitNames[0] = StringTable.GetString2(11879);
            outfitNames[1] = StringTable.GetString2(11940);
            outfitNames[2] = StringTable.GetString2(12001);
            outfitNames[3] = StringTable.GetString2(12062);
            outfitNames[4] = StringTable.GetString2(12123);
            OutfitNames = outfitNames;
            string[] armorNames = new string[5];
            armorNames[0] = StringTable.GetString2(12184);
            armorNames[1] = StringTable.GetString2(12245);
            armorNames[2] = StringTable.GetString2(12306);
            armorNames[3] = StringTable.GetString2(12367);
            armorNames[4] = StringTable.GetString2(12428);
            ArmorNames = armorNames;
            string[] hairNames = new string[10];
            hairNames[0] = StringTable.GetString2(12489);
            hairNames[1] = StringTable.GetString2(12540);
            hairNames[2] = StringTable.GetString2(12591);
            hairNames[3] = StringTable.GetString2(12642);
            hairNames[4] = StringTable.GetString2(12693);
            hairNames[5] = StringTable.GetString2(12744);
            hairNames[6] = StringTable.GetString2(12795);
            hairNames[7] = StringTable.GetString2(12846);
            hairNames[8] = StringTable.GetString2(12897);
            hairNames[9] = StringTable.GetString2(12948);
            HairNames = hairNames;
            string[] beardNames = new string[12];
            beardNames[0] = StringTable.GetString2(12999);
            beardNames[1] = StringTable.GetString2(13048);
            beardNames[2] = StringTable.GetString2(13101);
            beardNames[3] = StringTable.GetString2(13150);
            beardNames[4] = StringTable.GetString2(13203);
            beardNames[5] = StringTable.GetString2(13256);
            beardNames[6] = StringTable.GetString2(13309);
            beardNames[7] = StringTable.GetString2(13362);
            beardNames[8] = StringTable.GetString2(13411);
            beardNames[9] = StringTable.GetString2(13464);
            beardNames[10] = StringTable.GetString2(13513);
            beardNames[11] = StringTable.GetString2(13562);
            BeardNames = beardNames;
            string[] faceNames = new string[13];
            faceNames[0] = StringTable.GetString2(12999);
            faceNames[1] = StringTable.GetString2(13101);
            faceNames[2] = StringTable.GetString2(13362);
            faceNames[3] = StringTable.GetString2(13611);
            faceNames[4] = StringTable.GetString2(13664);
            faceNames[5] = StringTable.GetString2(13717);
            faceNames[6] = StringTable.GetString2(13770);
            faceNames[7] = StringTable.GetString2(13823);
            faceNames[8] = StringTable.GetString2(13464);
            faceNames[9] = StringTable.GetString2(13513);
            faceNames[10] = StringTable.GetString2(13876);
            faceNames[11] = StringTable.GetString2(13929);
            faceNames[12] = StringTable.GetString2(13982);
            FaceNames = faceNames;
        }
        /// <summary>
        /// Every value comes from draws in a fixed order after seeding, so adding, removing or
        /// reordering a draw changes the look of every hero with a given seed.
        /// </summary>
        public void Randomize(HeroData data)
        {
            // Seeding the shared generator makes the draws below repeatable per hero, and it
            // replaces any sequence other code was using until the reseed at the end.
            UnityEngine.Random.seed = data.appearanceSeed;
            this.SkinHue = UnityEngine.Random.value;
            // Float Range includes both ends, so ShoulderOffset lies in [-0.2, -0.1] and the
            // scales below stay near 1, with HeadScale always above 1.
            this.ShoulderOffset = UnityEngine.Random.Range(-0.2f, -0.1f);
            this.ChestScale = UnityEngine.Random.Range(0.97f, 1.01f);
            this.WidthScale = UnityEngine.Random.Range(0.96f, 1.024f);
            this.HeightScale = UnityEngine.Random.Range(0.96f, 1.024f);
            this.ArmScale = UnityEngine.Random.Range(0.9f, 1.1f);
            this.LegScale = UnityEngine.Random.Range(0.9f, 1f);
            this.HeadScale = UnityEngine.Random.Range(1.15f, 1.3f);
            // These three are fixed rather than drawn, so they use up no random values.
            this.CameraDistance = 0f;
            this.Opacity = 1f;
            this.Saturation = 1f;
            // Integer Range excludes its maximum: VoiceType is 0 to 4, EyeStyle 0 to 3, MouthStyle
            // 0 to 6 and NoseStyle 0 or 1.
            this.VoiceType = UnityEngine.Random.Range(0, 5);
            this.EyeStyle = UnityEngine.Random.Range(0, 4);
            this.MouthStyle = UnityEngine.Random.Range(0, 7);
            this.NoseStyle = UnityEngine.Random.Range(0, 2);
            if (data.gender == Gender.MALE)
            {
                this.FaceShape = UnityEngine.Random.Range(0, 5);
                this.HairStyle = UnityEngine.Random.Range(0, 12);
                // This extra draw gives a male a beard style from 0 to 9 in about half of cases,
                // and -1 otherwise.
                if (UnityEngine.Random.value < 0.5f)
                {
                    this.BeardStyle = UnityEngine.Random.Range(0, 10);
                }
                else
                {
                    this.BeardStyle = -1;
                }
            }
            else
            {
                // Females make no beard draw, so BeardStyle keeps its previous value, which is 0
                // on a fresh instance.
                this.HairStyle = UnityEngine.Random.Range(0, 13);
                this.FaceShape = UnityEngine.Random.Range(0, 5);
            }
            // Females shift VoiceType by 3 before it wraps into 0 to 3. For example, VoiceType 2
            // gives voice 2 for a male and (2 + 3) % 4 = 1 for a female.
            Voice = (HeroVoice)((VoiceType + ((data.gender != Gender.FEMALE) ? 0 : 3)) % 4);
            // Reseeding from the clock's ticks, reduced below int.MaxValue to fit the seed, keeps
            // later random calls from replaying this hero's sequence.
            UnityEngine.Random.seed = (int)(DateTime.Now.Ticks % 2147483647L);
        }
    }
}
