/*
 * Builds voxel models in code. Each public static method makes a new VoxelModel and fills it with
 * coloured cells through Box, Set, Clear, Del and Paint at integer x, y, z coordinates, sets
 * Muzzle (and in some cases Pivot or Top), and returns it. The character builders follow the
 * layout that Body sets up: y is height with the feet at 0, the face is the z 3 plane, and the
 * head spans x -3..2, so left and right parts mirror each other as x and -1-x. The helpers Body,
 * Hair, BrimHat and Katana lay down shared parts first, and later calls place cells on coordinates
 * those helpers already filled, so the order of calls inside a builder decides the final shape.
 * Stage bases start from Plate and then add lines, speckles or props on y 1 and above, and C turns
 * hex strings into the colours used throughout.
 */
using UnityEngine;

namespace RogueTowerOP
{
    /// <summary>
    /// Voxel models for every character, prop and stage base.
    /// Colours are given as hex strings.
    /// </summary>
    public static class Characters
    {
        /// <summary>
        /// Parsed once, when the class is first used, and shared by many builders below; Eye is the
        /// colour Body uses for its eye cells.
        /// </summary>
        private static readonly Color32 Black = C("14161b");
        private static readonly Color32 White = C("f2f2ee");
        private static readonly Color32 Eye   = C("16161c");

        /// <summary>
        /// Prepends "#" so callers can pass bare hex digits, then lets
        /// ColorUtility.TryParseHtmlString fill a Color whose 0..1 channels Unity's implicit
        /// Color-to-Color32 conversion scales to 0..255 bytes on return.
        /// </summary>
        private static Color32 C(string hex)
        {
            ColorUtility.TryParseHtmlString("#" + hex, out Color c);
            return c;
        }

        /// ---------------------- shared body --------------------------------

        private static void Body(VoxelModel m, Color32 skin, Color32 shirt, Color32 pants, Color32 shoes,
                                 bool armsForward, Color32? sleeves = null, int mouth = 2, int eyeH = 2)
        {
            // Lays out the shared humanoid: two legs, feet, a torso at y 4..7, a head at x -3..2,
            // y 8..13, z -2..3 with its face on z 3, eyes, an optional mouth and a pair of arms. A
            // null sleeves argument falls back to the shirt colour. Builders call this first and
            // then recolour or clear its cells, so the coordinates they use later, such as the
            // head's top row at y 13 or the arm columns at x -3 and 2, all come from here.
            Color32 sl = sleeves ?? shirt;
            // Each leg is two cells wide, spans y 0..3 and lies at z -1..0. The feet repeat the
            // bottom row and reach one cell further forward, to z 1.
            m.Box(-2, 0, -1, -1, 3, 0, pants);   // legs
            m.Box( 0, 0, -1,  1, 3, 0, pants);
            m.Box(-2, 0, -1, -1, 0, 1, shoes);   // feet
            m.Box( 0, 0, -1,  1, 0, 1, shoes);
            // The torso sits directly on the legs and the head starts at y 8 right above it, so no
            // separate neck is drawn.
            m.Box(-2, 4, -1,  1, 7, 1, shirt);   // torso
            m.Box(-3, 8, -2,  2, 13, 3, skin);   // head
            // eyes on the front of the head
            m.Box(-2, 10, 3, -2, 9 + eyeH, 3, Eye);
            // eyeH sets eye height counting up from y 10. The default 2 fills y 10 and 11, while
            // 1, as Sabo passes, gives a single cell at y 10.
            m.Box( 1, 10, 3,  1, 9 + eyeH, 3, Eye);
            // A mouth value of 2 or more gives two cells at x -1 and 0 on y 9, a value of 1 gives
            // only x 0, and any lower value leaves no mouth. The colour is the skin passed through
            // Darker at 0.75, so a channel of 200 becomes 150.
            if (mouth >= 2) { m.Set(-1, 9, 3, Darker(skin, 0.75f)); m.Set(0, 9, 3, Darker(skin, 0.75f)); }
            else if (mouth == 1) { m.Set(0, 9, 3, Darker(skin, 0.75f)); }
            // The branch picks the arm pose and, with it, where Muzzle goes.
            if (armsForward)
            {
                // Forward pose: sleeve columns at x -3 and 2 over z -1..1, then skin fists at z
                // 2..4 in front of the torso. Muzzle at z 5.5 lies past the fists' last cells at z
                // 4.
                m.Box(-3, 6, -1, -3, 7, 1, sl);          // sleeve
                m.Box( 2, 6, -1,  2, 7, 1, sl);
                m.Box(-3, 6,  2, -3, 7, 4, skin);        // fists held out
                m.Box( 2, 6,  2,  2, 7, 4, skin);
                m.Muzzle = new Vector3(0, 7, 5.5f);
            }
            else
            {
                // Side pose: sleeves at x -3 and 2 over y 5..7 and a one-cell hand at y 4, all
                // within z -1..0. Luffy, Kizaru and Shanks clear exactly this x, y 4..7, z -1..0
                // column before drawing a different arm there.
                m.Box(-3, 5, -1, -3, 7, 0, sl);          // arms at the sides
                m.Box( 2, 5, -1,  2, 7, 0, sl);
                m.Box(-3, 4, -1, -3, 4, 0, skin);
                m.Box( 2, 4, -1,  2, 4, 0, skin);
                // With the arms down, Muzzle sits at y 8, the head's lowest row, and at z 4, just
                // in front of the face at z 3.
                m.Muzzle = new Vector3(0, 8, 4f);
            }
        }

        /// <summary>
        /// Scales r, g and b by f and truncates through the byte cast, and sets alpha to 255
        /// whatever the input alpha was. The factors used in this class (0.72, 0.75, 0.8, 0.88) are
        /// all below 1, so results stay within 0..255. For example, 0.72 applied to 250 gives 180.
        /// </summary>
        private static Color32 Darker(Color32 c, float f) =>
            new Color32((byte)(c.r * f), (byte)(c.g * f), (byte)(c.b * f), 255);

        /// <summary>
        /// Covers the top and back of Body's head: a cap on the top row y 13, short side strips,
        /// and a back wall at z -2 that runs from y backDown up to 13, so a lower backDown gives
        /// longer hair (Ace passes 8, Zoro 11). With bangs it adds a fringe row at y 12 on the face
        /// plus single cells at y 11 for x -3, 0 and 2.
        /// </summary>
        private static void Hair(VoxelModel m, Color32 c, int backDown = 9, bool bangs = true)
        {
            m.Box(-3, 13, -2, 2, 13, 3, c);          // cap
            m.Box(-3, 12, -2, -3, 13, 2, c);          // sideburns
            m.Box(2, 12, -2, 2, 13, 2, c);
            m.Box(-3, backDown, -2, 2, 13, -2, c);    // back of the head
            m.Box(-3, 10, -2, -3, 13, 0, c);
            m.Box(2, 10, -2, 2, 13, 0, c);
            if (bangs) { m.Box(-3, 12, 3, 2, 12, 3, c); m.Set(-3, 11, 3, c); m.Set(2, 11, 3, c); m.Set(0, 11, 3, c); }
        }

        /// <summary>A wide brim hat: brim at y0, crown above. Cut corners on the brim.</summary>
        private static void BrimHat(VoxelModel m, int y0, Color32 brim, Color32 crown, int h, Color32 band)
        {
            // The brim spans x -5..4 and z -4..5, two cells wider than the head on every side. The
            // four Clear calls that follow take off its corner cells.
            m.Box(-5, y0, -4, 4, y0, 5, brim);
            m.Clear(-5, y0, -4, -5, y0, -4); m.Clear(4, y0, -4, 4, y0, -4);
            m.Clear(-5, y0, 5, -5, y0, 5);   m.Clear(4, y0, 5, 4, y0, 5);
            // The crown keeps the head's footprint (x -3..2, z -2..3) and rises h rows above the
            // brim. The band then recolours its lowest row, and the last Clear rounds the top by
            // removing the left and right columns of the top row. With y0 14 and h 3, as Ace and
            // Luffy pass, the crown fills y 15..17 and the band is y 15.
            m.Box(-3, y0 + 1, -2, 2, y0 + h, 3, crown);
            m.Box(-3, y0 + 1, -2, 2, y0 + 1, 3, band);
            m.Clear(-3, y0 + h, -2, -3, y0 + h, 3); m.Clear(2, y0 + h, -2, 2, y0 + h, 3);
        }

        /// ===================== STRAW HATS =====================================

        public static VoxelModel Ace()
        {
            var m = new VoxelModel();
            Color32 skin = C("e0a47a");
            // Passing skin as the shirt colour leaves the torso bare. The arms are forward and the
            // mouth is a single cell.
            Body(m, skin, skin, C("c230c6"), C(""), true, null, 1, 2); // body first
            // The sash recolours the torso's bottom row at y 4, which Body drew in the shirt
            // colour.
            m.Box(-2, 4, -1,  1, 4, 1, C("e07b1d"));   // sash
            m.Set(-1, 4, 1, C("f2c230")); m.Set(0, 4, 1, C("f2c230"));
            // tattoos on the front arms
            m.Box(-2, 7, 1, 1, 7, 1, C("c8282d"));
            m.Set(-2, 7, 0, C("c8282d")); m.Set(1, 7, 0, C("c8282d"));
            m.Set(-3, 7, 3, C("e07b1d"));
            // black hair below the hat, visible at the neck
            Hair(m, C("16161c"), 8, true);
            // The Hair call above uses backDown 8, so the back hair covers the whole head height,
            // y 8..13. These two cells recolour the face row y 9 at x -2 and 1.
            m.Set(-2, 9, 3, C("b5703f")); m.Set(1, 9, 3, C("b5703f"));
            // the orange hat
            BrimHat(m, 14, C("e8822a"), C("ef8f2f"), 3, C("c8282d"));
            // The brim at y 14 sits one row above the hair cap at y 13. The two cells here land on
            // the crown's front face at y 16.
            m.Set(-2, 16, 3, C("")); m.Set(1, 16, 3, C("c8282d"));
            return m;
        }

        public static VoxelModel Sabo()
        {
            var m = new VoxelModel();
            Color32 hair = C("f2cf63");
            // Arms forward, a one-cell mouth and eyeH 1, so each eye is a single cell at y 10.
            Body(m, C(""), C("23345e"), C(""), C(""), true, null, 1, 1);
            m.Box(-1, 5, 1, 0, 7, 1, C(""));            // shirt in the v
            m.Box(-2, 1, -2, 1, 7, -2, C("23345e"));     // jacket sides
            Hair(m, hair, 8, true);
            // These side strips reach down to y 8, below Hair's own side cells, which stop at y
            // 10.
            m.Box(-3, 8, -2, -3, 10, 1, hair); m.Box(2, 8, -2, 2, 10, 1, hair); // sideburns
            m.Set(-2, 12, 3, hair);
            // the scar
            m.Set(-2, 11, 3, C("d48c86")); m.Set(-3, 10, 3, C("d48c86")); m.Set(-2, 9, 3, C("d48c86"));
            // top hat over the hair
            m.Box(-4, 14, -3, 3, 14, 4, C(""));
            // The top hat is hand-built rather than made with BrimHat: a brim at y 14 over x -4..3
            // and z -3..4, a crown at y 15..17 over the head's footprint, and then its lowest row
            // and a run of four front cells at y 16 recoloured.
            m.Box(-3, 15, -2, 2, 17, 3, C(""));
            m.Box(-3, 15, -2, 2, 15, 3, C(""));
            m.Set(-2, 16, 3, C("")); m.Set(-1, 16, 3, C("")); m.Set(0, 16, 3, C("")); m.Set(1, 16, 3, C(""));
            return m;
        }

        /// <summary>
        /// Body is not used here. The legs are three cells wide and the bald head sits at y 11..16
        /// with its eyes on y 13, so Body's face rows do not apply to this figure.
        /// </summary>
        public static VoxelModel Magellan()
        {
            var m = new VoxelModel();
            Color32 skin = C("d9b393");
            Color32 plate = C("17151c");
            Color32 dark = C("26222e");
            Color32 chain = C("");
            // hulking build: wide shoulders, thick arms, a bald head
            m.Box(-3, 0, -1, -1, 3, 1, dark); m.Box(0, 0, -1, 2, 3, 1, dark);   // gigantic boots
            m.Box(-3, 0, -1, -1, 0, 2, plate); m.Box(0, 0, -1, 2, 0, 2, plate);
            m.Box(-4, 4, -2, 3, 10, 2, dark);                                   // torso and pads
            m.Box(-4, 4, -2, 3, 4, 2, chain);
            m.Box(-1, 5, 2, 0, 9, 2, C("3a3446"));                                // stripe
            // The shoulder wall is a single layer at z -3 behind the torso, spanning x -6..5 and y
            // 2..11.
            m.Box(-6, 2, -3, 5, 11, -3, plate);                                  // shoulder pads
            m.Box(-6, 11, -3, -5, 13, 0, plate); m.Box(4, 11, -3, 5, 13, 0, plate);
            // bald head
            m.Box(-3, 11, -2, 2, 16, 3, skin);
            m.Box(-2, 13, 3, -2, 13, 3, Eye); m.Box(1, 13, 3, 1, 13, 3, Eye);
            m.Set(-2, 14, 3, plate); m.Set(-1, 15, 3, plate);                    // bushy brows
            m.Set(1, 14, 3, plate); m.Set(0, 15, 3, plate);
            m.Box(-2, 12, 3, 1, 12, 3, C(""));                                   // stubble
            m.Set(-1, 12, 3, C("")); m.Set(0, 12, 3, C(""));
            m.Box(-2, 11, 3, 1, 11, 3, C("b48f72")); // chin

            // the hood over the head
            m.Box(-4, 11, -3, 3, 17, -3, plate); m.Box(-4, 11, -3, -4, 17, 2, plate); m.Box(3, 11, -3, 3, 17, 2, plate);
            // Together with the three boxes above, the hood wraps the back (z -3), both sides (x
            // -4 and 3) and the top row y 17. Below y 16 the face at z 3 is left open.
            m.Box(-4, 17, -3, 3, 17, 3, plate);
            m.Box(-3, 16, 3, 2, 16, 3, plate);
            // horns on both sides
            m.Box(-6, 15, 0, -5, 16, 1, plate); m.Box(-7, 17, 0, -6, 17, 1, plate); m.Set(-7, 18, 0, plate); m.Set(-7, 18, 1, plate); m.Set(-6, 19, 0, plate);
            // This right horn mirrors the left one on the line above through x and -1-x (-6 to 5,
            // -7 to 6). Each horn steps outward and up from the hood side, from two cells at y
            // 15..16 to single cells reaching y 19.
            m.Box(4, 15, 0, 5, 16, 1, plate); m.Box(5, 17, 0, 6, 17, 1, plate); m.Set(6, 18, 0, plate); m.Set(6, 18, 1, plate); m.Set(5, 19, 0, plate);
            // heavy bracers with purple gems
            m.Box(-5, 8, -1, -5, 9, 2, dark); m.Box(4, 8, -1, 4, 9, 2, dark);
            m.Box(-5, 8, 3, -5, 9, 5, C("")); m.Box(4, 8, 3, 4, 9, 5, C(""));
            m.Set(-5, 7, 5, C("b05ad6")); m.Set(4, 7, 4, C("b05ad6")); m.Set(4, 6, 4, C("b05ad6"));
            // Muzzle at z 6.5 lies beyond the bracers' front blocks, which reach z 5.
            m.Muzzle = new Vector3(0, 9, 6.5f);
            return m;
        }

        /// <summary>
        /// Body is not used here. A cloud-like lower part stands in for the legs, and one puff cell
        /// at y -1 sits below the ground row the other models start from.
        /// </summary>
        public static VoxelModel Caesar()
        {
            var m = new VoxelModel();
            Color32 skin = C("efdcd0");
            Color32 coat = C("");
            Color32 gas = C("b8acdf");
            Color32 puff = C("");
            Color32 hair = C("");
            Color32 gold = C("f0d22a");
            // the gas body at the bottom
            m.Box(-2, 0, -1, 1, 3, 1, gas); m.Box(-3, 2, -2, 2, 3, 2, gas);
            m.Set(-4, 3, 0, puff); m.Set(3, 2, 1, puff); m.Set(-1, -1, 0, puff);
            m.Set(1, 1, 3, puff); m.Set(-3, 1, -1, puff);
            // the coat with the striped trim
            m.Box(-3, 4, -1, 2, 9, 1, coat);
            // The front stripe alternates by row parity: y 4, 6 and 8 take gold, and y 5, 7 and 9
            // take Black.
            for (int y = 4; y <= 9; y++) m.Box(-2, y, 1, 1, y, 1, (y & 1) == 0 ? gold : Black);
            m.Box(-3, 2, -2, 2, 9, -2, coat);
            m.Box(-3, 9, 1, -3, 9, 1, coat); m.Box(2, 9, 1, 2, 9, 1, coat);
            // the head
            m.Box(-3, 10, -2, 2, 15, 3, skin);
            // The head spans y 10..15, two rows higher than Body's, so the eye and mouth rows
            // differ from the shared layout.
            m.Box(-2, 12, 3, -2, 13, 3, C("3a2440")); m.Box(1, 12, 3, 1, 13, 3, C("3a2440"));
            // The gold cells recolour the lower cell of each two-row eye box at y 12.
            m.Set(-2, 12, 3, gold); m.Set(1, 12, 3, gold);
            m.Box(-2, 10, 3, 1, 11, 3, C(""));                                   // mouth
            m.Box(-1, 10, 3, 0, 10, 3, C("c23a6a"));                             // tongue
            m.Set(-3, 11, 3, C("")); m.Set(2, 11, 3, C(""));
            // hair
            m.Box(-3, 15, -2, 2, 15, 3, hair);
            m.Box(-3, 14, 3, 2, 14, 3, hair); m.Set(-3, 13, 3, hair); m.Set(2, 13, 3, hair);
            // long hair down the back
            m.Box(-4, 5, -3, 3, 15, -3, hair);
            // After the back sheet at z -3 (y 5..15), this loop adds side strands at x -4 and 3.
            // On rows divisible by 3 (y 6, 9 and 12) they step out one more cell, which makes the
            // edge wavy.
            for (int y = 5; y <= 14; y++)
            {
                int off = y % 3 == 0 ? 1 : 0;
                m.Box(-4 - off, y, -2, -4 - off, y, 0, hair);
                m.Box(3 + off, y, -2, 3 + off, y, 0, hair);
            }
            // The tufts rise from the head top in steps: z 1..2 at y 16, z 0..1 at y 17, further
            // back at y 18, ending at z -4. The right set at x 1..3 mirrors the left at x -4..-2.
            m.Box(-3, 16, 1, -2, 16, 2, hair); m.Box(-3, 17, 0, -2, 17, 1, hair); m.Box(-3, 18, -1, -3, 18, 0, hair);
            m.Box(-4, 18, -2, -4, 18, -3, hair); m.Set(-4, 17, -4, hair);
            m.Box(1, 16, 1, 2, 16, 2, hair); m.Box(1, 17, 0, 2, 17, 1, hair); m.Box(2, 18, -1, 2, 18, 0, hair);
            m.Box(3, 18, -2, 3, 18, -3, hair); m.Set(3, 17, -4, hair);
            // arms held forward
            m.Box(-4, 7, -1, -4, 8, 3, coat);
            m.Box(3, 7, -1, 3, 8, 3, coat);
            m.Box(-4, 7, 4, -4, 8, 4, skin); m.Box(3, 7, 4, 3, 8, 4, skin);
            m.Set(-4, 9, 5, puff); m.Set(3, 9, 5, puff); m.Set(-4, 10, 5, gas);
            // The arms run forward at x -4 and 3 from z -1 to 3 with hands at z 4, so Muzzle at z
            // 5.5 lies in front of them.
            m.Muzzle = new Vector3(0, 8, 5.5f);
            return m;
        }

        public static VoxelModel Luffy()
        {
            var m = new VoxelModel();
            Color32 skin = C("");
            // Arms-down Body. The right arm is replaced further on by a wound-back one.
            Body(m, skin, C("d22a2a"), C(""), C(""), false, null, 2, 2);
            // open shirt and sash
            m.Box(-1, 4, 1, 0, 7, 1, skin);
            m.Box(-2, 1, -1,  1, 1, 0, skin);
            m.Box(-2, 4, -1,  1, 4, 1, C("f2c230"));
            // the scar under his left eye
            m.Set(-2, 9, 3, C(""));
            // black hair under the hat
            Hair(m, C("16161c"), 9, true);
            // straw hat
            BrimHat(m, 14, C(""), C("f2d67d"), 3, C("d22a2a"));
            // the winding-up arm, held back
            m.Clear(2, 4, -1, 2, 7, 0);
            // Body's right side arm (x 2, y 4..7, z -1..0) has just been cleared. The sleeve is
            // redrawn behind the body at z -2..-1, with the hand one cell further back at z -3.
            m.Box(2, 6, -2, 2, 7, -1, C("d22a2a"));
            m.Box(2, 6, -3, 2, 6, -3, skin);
            // Pivot and Muzzle share x 2.5 and y 6.5 at the shoulder, with the Pivot one unit
            // further back. No other builder here sets Pivot.
            m.Pivot = new Vector3(2.5f, 6.5f, -1f);
            m.Muzzle = new Vector3(2.5f, 6.5f, 0);
            return m;
        }

        /// <summary>
        /// A small standalone model: a 3 by 3 block centred on x and y 0 and running from z 0 to 2,
        /// with two knuckle cells on its front top corners.
        /// </summary>
        public static VoxelModel LuffyFist()
        {
            var m = new VoxelModel();
            m.Box(-1, -1, 0, 1, 1, 2, C("deaa7e"));
            m.Set(-1, 1, 2, C("e3b088")); m.Set(1, 1, 2, C("e3b088"));  // knuckles
            return m;
        }

        public static VoxelModel Zoro()
        {
            var m = new VoxelModel();
            Color32 skin = C("deaa7e");
            Color32 dark = C("");
            Color32 blade = C("");
            Color32 green = C("4fc24f");
            Color32 gold = C("c9a33a");
            // Mouth 0 leaves no mouth cells, and the sword held in the mouth fills that area at z
            // 4 instead.
            Body(m, skin, C("f0efe6"), C("1f2128"), C("15151a"), false, null, 0, 2);
            m.Box(-2, 4, -1, 1, 5, 1, dark);                    // sash
            m.Box(-3, 7, -1, -3, 7, 1, Black);
            // hair
            Hair(m, green, 11, false);
            m.Box(-3, 14, -1, 2, 14, 2, green);
            m.Set(-2, 15, 0, green); m.Set(1, 15, 1, green);
            // the scarred eye
            m.Box(-2, 10, 3, -2, 11, 3, skin);
            // The box just above paints skin over Body's left eye at x -2, y 10..11. This
            // four-cell column at x -2, y 9..12 then takes the eye's place.
            m.Box(-2, 9, 3, -2, 12, 3, C(""));
            m.Set(-4, 10, 1, gold); m.Set(-4, 9, 1, gold); m.Set(-4, 8, 1, gold);
            // the third sword gripped in the mouth
            m.Box(-2, 9, 4, 1, 9, 4, White);
            // The mouth sword runs along y 9 at z 4, with a grip from x -2 to 1, a guard at x 2
            // spanning y 8..10 on the next line, and the blade from x 3 onward.
            m.Set(-1, 9, 4, C(""));
            m.Box(2, 8, 4, 2, 10, 4, C("c9a33a"));             // guard
            // two katanas at the hips
            Katana(m, 1, C("1e1826"), C(""), gold, blade);
            Katana(m, -1, C("b01e2a"), C("e8c06a"), gold, blade);
            // the blade out of the mouth
            m.Box(3, 9, 4, 8, 9, 4, blade);
            // The blade's last cell at x 8 is removed and replaced by two cells one row up at x 8
            // and 9, which bends the tip upward.
            m.Clear(8, 9, 4, 8, 9, 4); m.Set(8, 10, 4, blade); m.Set(9, 10, 4, blade);
            m.Muzzle = new Vector3(0, 7, 6);
            return m;
        }

        /// <summary>
        /// Draws one sword at the hip on the side given by the sign of side: hilt cells at y 4
        /// beside the body, a guard at z 3, then nine blade cells running from z 4 to 12 and
        /// dropping in integer steps. The blade column is one cell outside the hand column: side 1
        /// gives xHand 2 and x 3, and side -1 gives xHand -3 and x -4.
        /// </summary>
        private static void Katana(VoxelModel m, int side, Color32 hilt, Color32 wrap, Color32 tsuba, Color32 blade)
        {
            int xHand = side > 0 ? 2 : -3, x = xHand + side;       // hilt at the hip, tip out to the side
            m.Set(xHand, 4, 1, hilt); m.Set(x, 4, 0, hilt); m.Set(x, 4, 1, wrap); m.Set(x, 4, 2, hilt);     // hilt
            m.Box(x, 3, 3, x, 5, 3, tsuba); m.Set(x - side, 4, 3, tsuba); m.Set(x + side, 4, 3, tsuba); // guard
            Color32 edge = Darker(blade, 0.72f);
            int y = 4;
            for (int i = 1; i <= 9; i++)
            {
                int z = 3 + i;
                // ny is 4 minus i*4/9 in integer division, plus 1 when i is 8 or 9. That gives
                // heights 4, 4, 3, 3, 2, 2, 1, 2, 1 for i = 1..9; for example, i = 5 gives 20/9 =
                // 2, so ny = 2.
                int ny = 4 - i * 4 / 9 + (i >= 8 ? 1 : 0);
                if (y - ny > 1) m.Set(x, y - 1, z - 1, blade);   // fill the V drops
                m.Set(x, ny, z, blade);
                // The edge colour is the blade darkened to 72%. Blade cells for i 8 and 9 get no
                // edge cell.
                if (i <= 7) m.Set(x, ny - 1, z, edge);           // one-voxel edge outward and down
                // y carries this step's height into the next one, where it is compared with the
                // new ny.
                y = ny;
            }
        }

        /// ===================== BOSSES =========================================

        public static VoxelModel IcePedestal()
        {
            // A two-layer shelf over x, z -6..5 with its corner columns cleared, a smaller ice
            // slab on top at y 2..3, and spikes just outside the shelf at x -7, x 6, z -7 and z 6.
            var m = new VoxelModel();
            Color32 ice = C("cfeeff");
            Color32 shelf = C("");
            Color32 edge = C("");
            m.Box(-6, 0, -6, 5, 1, 5, shelf);
            m.Box(-5, 2, -5, 4, 3, 4, ice);
            m.Clear(-6, 0, -6, -6, 1, -6); m.Clear(5, 0, 5, 5, 1, 5);
            m.Clear(-6, 0, 5, -6, 1, 5); m.Clear(5, 0, -6, 5, 1, -6);
            m.Box(-7, 0, -2, -7, 4, -1, edge); m.Set(-7, 5, -2, edge);        // jagged ice spikes around the edge
            m.Box(6, 0, 1, 6, 5, 2, edge); m.Set(6, 6, 1, edge);
            m.Box(1, 0, -7, 2, 3, -7, edge);
            m.Box(-3, 0, 6, -2, 4, 6, edge); m.Set(-3, 5, 6, edge);
            // Top is set one above the slab's highest row, y 3. Plate does the same with 2 above
            // its rows 0..1, and CloudBase with 3 above rows 0..2.
            m.Top = 4;
            return m;
        }

        public static VoxelModel Enel()
        {
            var m = new VoxelModel();
            Color32 skin = C("f0c79e");
            Color32 gold = C("f2c230");
            Color32 cloth = C("");
            // Skin is passed as the shirt colour, and the cloth colour serves for both pants and
            // shoes.
            Body(m, skin, skin, cloth, cloth, false, null, 2, 2);
            m.Box(-3, 1, -2, 2, 4, 1, cloth); m.Box(-3, 4, -1, 2, 4, 1, C(""));   // the cloth and the band across the waist
            Hair(m, C("f2d77a"), 10, false);
            m.Box(-3, 13, -2, 2, 14, 3, cloth); m.Box(-3, 12, 3, 2, 12, 3, cloth);       // the headband
            m.Box(-4, 8, 0, -4, 11, 0, skin); m.Box(3, 8, 0, 3, 11, 0, skin);       // long earlobes
            m.Box(-2, 11, 3, -2, 11, 3, Eye); m.Box(1, 11, 3, 1, 11, 3, Eye);
            // Body and the previous line leave two-row eyes at y 10..11. Deleting y 10 and setting
            // it back to skin leaves each eye as one cell at y 11.
            m.Del(-2, 10, 3); m.Del(1, 10, 3);
            m.Set(-2, 10, 3, skin); m.Set(1, 10, 3, skin);
            // the ring of drums circling behind him
            m.Box(-7, 1, -4, 6, 1, -4, C("c8a050"));
            for (int i = 0; i < 8; i++)
            {
                float a = i / 8f * Mathf.PI * 2f;
                // The drums sit on a circle of radius 6.5 in the x-y plane behind him, with the
                // variable z holding the height. For i = 0, a is 0 and 6.5 rounds to 6 (RoundToInt
                // rounds halves to even), so x = 5 and z = 8. For i = 2, x = -1 and z = 14; for i
                // = 4, x = -7 and z = 8; for i = 6, z = 2.
                int x = Mathf.RoundToInt(Mathf.Cos(a) * 6.5f) - 1, z = Mathf.RoundToInt(Mathf.Sin(a) * 6.5f) + 8;
                // Each drum is a 2 by 2 by 2 block at z -5..-4, with one cell of another colour on
                // its back upper row.
                m.Box(x, z, -5, x + 1, z + 1, -4, C("e88a24"));
                m.Set(x, z + 1, -5, C("c43c1e"));
            }
            m.Clear(-7, 1, -4, 6, 1, -4);
            // the staff held upright at his side
            m.Box(3, 2, 1, 3, 13, 1, gold);
            // The staff is a column at x 3, z 1 from y 2 to 13 with a cap cell at y 14. Muzzle is
            // placed half a unit past that cap's coordinates on every axis.
            m.Set(3, 14, 1, C(""));
            m.Muzzle = new Vector3(3.5f, 14.5f, 1.5f);
            return m;
        }

        public static VoxelModel Kizaru()
        {
            var m = new VoxelModel();
            Color32 skin = C("e3b892");
            Color32 gold = C("f2d43a");
            Color32 ltGold = C("c9a51f");
            // yellow suit with the stripes down the front
            Body(m, skin, gold, gold, White, false, null, 2, 2);
            // x takes -2 and 0. Each pass paints the front z 1 plane over y 0..7 and the z 0 plane
            // over y 1..3, striping the front of the feet, legs and torso.
            for (int x = -2; x <= 1; x += 2)
            {
                m.Paint(x, 0, 1, x, 7, 1, ltGold);
                m.Paint(x, 1, 0, x, 3, 0, ltGold);
            }
            m.Box(-1, 5, 1, 0, 7, 1, White);
            m.Set(-1, 6, 2, C(""));
            m.Box(-3, 5, -2, 2, 7, -2, White);
            m.Box(-4, 7, -2, 3, 7, 1, White);
            Hair(m, C(""), 9, false);
            // the hair on top, the glasses and the nose
            m.Box(-3, 13, -2,  2, 14, 3, C(""));
            m.Clear(-3, 14, -2, -3, 14, 3); m.Clear(2, 14, -2, 2, 14, 3);
            m.Box(-3, 10, 3, 2, 11, 3, C("b8661f"));
            m.Set(-2, 11, 3, C("e09a4a")); m.Set(1, 11, 3, C("e09a4a"));
            m.Set(-1, 9, 3, C(""));
            // the arm pointing out in front of him
            m.Clear(2, 4, -1, 2, 7, 0);
            m.Box(2, 7, -1, 2, 7, 3, gold); m.Box(2, 7, 4, 2, 7, 5, skin); m.Set(2, 7, 6, C(""));
            // The right side arm was cleared and redrawn pointing forward: sleeve at z -1..3, hand
            // at z 4..5, fingertip at z 6. Muzzle at z 7 sits just beyond the fingertip.
            m.Muzzle = new Vector3(2.5f, 7.5f, 7);
            return m;
        }

        public static VoxelModel Usopp()
        {
            var m = new VoxelModel();
            Color32 skin = C("c98d62");
            Color32 overalls = C("7a5232");
            Color32 hair = C("17161b");
            Color32 orange = C("f0a030");
            Body(m, skin, skin, overalls, C("4a3020"), true, null, 2, 2);
            m.Box(-2, 4, -1, 1, 6, 1, overalls);                     // belt and overalls
            m.Set(-2, 7, 1, overalls); m.Set(1, 7, 1, overalls); m.Set(-2, 7, -1, overalls); m.Set(1, 7, -1, overalls);
            m.Box(-1, 5, 1, 0, 5, 1, C("e0b040"));               // buckle
            // the long nose
            m.Set(-1, 10, 4, skin); m.Set(-1, 10, 5, skin); m.Set(-1, 10, 6, skin); m.Set(-1, 10, 7, C("b87a50"));
            // the curly black hair
            m.Box(-4, 11, -3, 3, 14, 2, hair);                 // cap of hair
            m.Box(-3, 15, -2, 2, 15, 2, hair);
            m.Box(-4, 7, -3, 3, 10, -2, hair); // hair hanging past his shoulders
            // z takes 8, 10, 12 and 14 and is used as a height for side strands at x -5 and 4. The
            // top strands go at y 15 + (z & 1), which is 15 because z is even.
            for (int z = 8; z <= 14; z += 2)
            { m.Set(-5, z, -1, hair); m.Set(4, z, 0, hair); m.Set(-1, 15 + (z & 1), -3, hair); }
            m.Box(-3, 13, 3, 2, 14, 3, hair);             // fringe over the forehead
            m.Box(-4, 12, -3, 3, 12, 3, C(""));                // the goggle strap,
            // The lenses sit at y 12..13 on z 3..4 and share cells with the fringe box at y 13, z
            // 3 drawn two lines above.
            m.Box(-3, 12, 3, -2, 13, 4, orange);                  // each lens a box of its own
            m.Box(1, 12, 3, 2, 13, 4, orange);
            m.Set(-3, 13, 4, C("ffd890")); m.Set(1, 13, 4, C("ffd890"));
            // the slingshot in both hands, out in front of him
            Color32 lt = C(""), dk = C("");
            // The slingshot lies in the z 5 plane in front of the forward fists: a handle at y
            // 4..5, a crossbar at y 6 and prongs at y 7, with a band one step further out at z 6.
            // Muzzle sits at z 7, past the band.
            m.Box(-1, 4, 5,  0, 5, 5, lt);
            m.Box(-3, 6, 5,  2, 6, 5, dk);
            m.Set(-4, 7, 5, lt); m.Set(3, 7, 5, lt);
            m.Box(-3, 7, 6, 2, 7, 6, C("c8282d"));
            m.Muzzle = new Vector3(0, 7.5f, 7);
            return m;
        }

        /// <summary>
        /// Body is not used here. The legs reach y 5, the head spans y 11..16, the right arm hangs
        /// at x -3, and the left arm at x 2 runs forward to the ice cells at z 3..5. Muzzle at x
        /// 2.5, y 10, z 5 is in front of that hand.
        /// </summary>
        public static VoxelModel Aokiji()
        {
            var m = new VoxelModel();
            Color32 skin = C("b98262");
            Color32 coat = C("eef0f2");
            Color32 dark = C("");
            Color32 black = C("141418");
            Color32 ice = C("bfe8ff");
            // white coat, an iceball in his hand
            m.Box(-2, 0, -1, -1, 5, 0, coat); m.Box(0, 0, -1, 1, 5, 0, coat);
            m.Box(-2, 0, -1, -1, 0, 1, C("2a2622")); m.Box(0, 0, -1, 1, 0, 1, C("2a2622"));
            m.Box(-2, 6, -1, 1, 10, 1, coat);
            m.Box(-1, 8, 1, 0, 10, 1, dark);
            m.Box(-1, 9, 2, -1, 10, 2, C(""));
            m.Box(-3, 7, -1, -3, 10, 0, dark);
            m.Set(-3, 6, -1, skin); m.Set(-3, 6, 0, skin);
            // an iceball in his left hand
            m.Box(2, 9, -1, 2, 10, 2, dark); m.Box(2, 9, 3, 2, 10, 4, ice); m.Set(2, 11, 4, ice);
            m.Set(2, 9, 5, C(""));
            // the coat draped over the shoulders
            m.Box(-4, 4, -3, 3, 10, -2, coat);
            m.Box(-4, 10, -2, -4, 10, 1, coat); m.Box(3, 10, -2, 3, 10, 1, coat);
            m.Box(-1, 6, -3, 0, 7, -3, C(""));
            // head
            m.Box(-3, 11, -2, 2, 16, 3, skin);
            m.Box(-2, 13, 3, -2, 13, 3, Eye); m.Box(1, 13, 3, 1, 13, 3, Eye);
            m.Box(-1, 12, 3, 0, 12, 3, C(""));
            // the curly black hair
            m.Box(-4, 15, -3, 3, 17, 2, black);
            m.Box(-4, 12, -3, 3, 14, -3, black);
            m.Box(-4, 12, -3, -4, 14, 1, black); m.Box(3, 12, -3, 3, 14, 1, black);
            // x takes -4, -2, 0 and 2. (x & 2) is 0 for -4 and 0, which go to z 0, and 2 for -2
            // and 2, which go to z -1, staggering the curls along y 18.
            for (int x = -4; x <= 3; x += 2) m.Set(x, 18, (x & 2) == 0 ? 0 : -1, black);
            m.Box(-3, 17, 3, 2, 17, 3, black);
            // The mask box over x -4..3, y 15..16, z -3..3 recolours the hair and head cells in
            // those rows. The eye details then stick out on z 4.
            m.Box(-4, 15, -3, 3, 16, 3, C(""));                  // the eye mask pushed up on the forehead
            m.Box(-3, 15, 3, 2, 16, 3, C(""));
            m.Set(-2, 15, 4, White); m.Set(1, 15, 4, White); m.Set(-2, 16, 4, Eye); m.Set(1, 16, 4, Eye);
            m.Muzzle = new Vector3(2.5f, 10, 5);
            return m;
        }

        public static VoxelModel Franky()
        {
            var m = new VoxelModel();
            Color32 skin = C("e8b48a");
            Color32 shirt = C("d23a3a");   // red Hawaiian shirt
            Color32 hair = C("");
            Color32 steel = C("");
            // Hawaiian shirt open down the front, briefs
            Body(m, skin, shirt, skin, C(""), true, null, 2, 2);
            m.Box(-1, 4, 1, 0, 7, 1, skin);                    // chest showing
            m.Set(-2, 6, 1, C("f2d23a")); m.Set(1, 4, 1, C("f2d23a")); m.Set(-2, 4, -1, C("f2d23a")); // the flowers
            m.Box(-2, 3, -1, 1, 3, 0, C(""));                          // the briefs
            // the big metal forearms
            m.Box(-5, 5, 1, -3, 8, 4, steel); m.Box(2, 5, 1, 4, 8, 4, steel);
            m.Set(-4, 8, 3, hair); m.Set(3, 8, 3, hair);
            // The forearms above are blocks at x -5..-3 and 2..4, y 5..8, z 1..4, and these hands
            // sit in front of them at z 5. Muzzle at z 6.5 is past the hands.
            m.Box(-5, 5, 5, -3, 7, 5, skin); m.Box(2, 5, 5, 4, 7, 5, skin);
            // the pompadour, swept up and forward
            Hair(m, hair, 11, false);
            // The pompadour rises from y 14 to 16 and reaches forward to z 6, three cells past the
            // face.
            m.Box(-3, 14, -1,  2, 15, 4, hair);
            m.Box(-2, 16, 1, 1, 16, 6, hair); m.Box(-2, 15, 5, 1, 15, 6, hair);
            m.Box(-3, 11, 3, 2, 11, 3, C(""));                 // the sunglasses
            m.Set(-2, 11, 4, C("")); m.Set(1, 11, 4, C(""));
            m.Set(-1, 10, 4, C("")); m.Set(0, 10, 4, C(""));            // nose
            m.Muzzle = new Vector3(0, 6.5f, 6.5f);
            return m;
        }

        public static VoxelModel Perona()
        {
            var m = new VoxelModel();
            Color32 skin = C("");
            Color32 pink = C("f28ac8");
            Color32 black = C("");
            Color32 white = C("");
            // dark dress, striped stockings
            Body(m, skin, black, skin, Black, false, null, 1, 2);
            // z is a height here: rows y 0 and 2 take the first colour and y 1 takes Black, across
            // both legs from x -2 to 1.
            for (int z = 0; z <= 2; z++) m.Paint(-2, z, -1, 1, z, 1, (z & 1) == 0 ? C("c8202a") : Black);
            // the skirt with its white hem
            m.Box(-3, 3, -2, 2, 5, 2, black); m.Box(-3, 3, -2, 2, 3, 2, white);
            m.Box(-1, 6, 1, 0, 7, 1, white);     // white collar
            // long pink hair hanging down both sides
            Hair(m, pink, 9, true);
            // Side hair runs from y 4 to 11. With o = y & 1, odd rows sit one cell further out (x
            // -6..-5 and 4..5) than even rows (x -5..-4 and 3..4).
            for (int y = 4; y <= 11; y++) { int o = y & 1; m.Box(-5 - o, y, 0, -4 - o, y, 1, pink); m.Box(3 + o, y, 0, 4 + o, y, 1, pink); }
            m.Box(-2, 14, 0, 1, 14, 1, Black);    // the crown
            m.Set(-2, 15, 0, Black); m.Set(1, 15, 0, Black);
            m.Set(-1, 15, 1, C("e8306a"));
            m.Muzzle = new Vector3(0, 9, 4);
            return m;
        }

        /// <summary>
        /// A small standalone model about five cells wide that reaches y 4, with two eye cells and
        /// a mouth cell on its front at z 2.
        /// </summary>
        public static VoxelModel Hollow()
        {
            var m = new VoxelModel();
            Color32 white = C("f4f4fa");
            Color32 shade = C("dcdcec");
            m.Box(-1, 1, -1, 1, 4, 1, white); m.Box(-2, 2, -1, 2, 3, 1, white);
            m.Set(0, 0, -1, shade); m.Set(-1, 0, 0, shade);
            m.Set(-1, 3, 2, Eye); m.Set(1, 3, 2, Eye);
            m.Set(0, 2, 2, C("e8306a"));
            return m;
        }

        public static VoxelModel Coby()
        {
            var m = new VoxelModel();
            Color32 skin = C("f6d0ae");
            // Marine with the coat, pink hair and cap
            Body(m, skin, C("414349"), C("414349"), Black, false, null, 1, 2);
            m.Box(-2, 7, -1, 1, 7, 1, C("d9c898"));           // the collar
            m.Box(-2, 5, -1, 1, 7, -1, C("d9c898"));           // its lapels
            m.Set(-1, 6, 2, C("c8282d"));                      // a small button
            Hair(m, C("f08ab0"), 10, true);   // pink hair
            // The cap covers y 14..15 above the head. The band recolours its lower row, and the
            // peak sticks out at z 4..5.
            m.Box(-3, 14, -2, 2, 15, 3, C("414349"));          // cap
            m.Box(-3, 14, -2, 2, 14, 3, C("d9c898"));          // the cap's band
            m.Box(-2, 14, 4, 1, 14, 5, C(""));                 // its peak
            // the flag carried over his shoulder
            m.Box(-5, 0, -3, -5, 17, -3, C(""));             // the pole
            // The pole stands behind the left shoulder at x -5, z -3, from the ground to y 17. The
            // flag hangs to its left at x -10..-6 and y 13..17 in the same z plane.
            m.Box(-10, 13, -3, -6, 17, -3, C("414349"));     // the flag
            m.Box(-9, 15, -3, -7, 15, -3, C(""));              // its emblem
            m.Set(-8, 14, -3, C("")); m.Set(-8, 16, -3, C(""));
            m.Muzzle = new Vector3(0, 8, 4);
            return m;
        }

        public static VoxelModel Sanji()
        {
            var m = new VoxelModel();
            Color32 skin = C("");
            Color32 suit = C("");
            Color32 hair = C("f2d670");
            // suit, blond hair over one eye, one leg raised for a kick
            Body(m, skin, suit, suit, Black, false, null, 0, 2);
            m.Box(-1, 5, 1, 0, 7, 1, C(""));                   // shirt showing in the v of the jacket
            m.Box(-1, 4, 1, -1, 6, 1, Black);                   // the tie
            Hair(m, hair, 9, false);
            // The fringe covers x 0..2 from y 9 to 13 on the face, hiding the right eye Body
            // placed at x 1. A second row then runs across y 13.
            m.Box(0, 9, 3,  2, 13, 3, hair); m.Box(-3, 13, 3,  2, 13, 3, hair); // his fringe over one eye
            m.Set(-2, 12, 3, C("3a3020")); m.Set(-1, 12, 3, C("3a3020")); m.Set(-1, 13, 4, C("3a3020"));
            // a cigarette with smoke at the corner of his mouth
            m.Set(-1, 8, 3, hair); m.Set(-1, 9, 4, White); m.Set(-2, 9, 4, White); m.Set(-3, 9, 4, C("")); m.Set(-3, 10, 5, C(""));
            m.Set(-4, 11, 4, C(""));
            // the kicking leg stretched out in front
            m.Clear(0, 0, -1, 1, 3, 1);
            // The right leg and foot (x 0..1, y 0..3, z -1..1) have just been cleared. Here the
            // leg is rebuilt lying along y 3 from z 1 to 4, with the shoe at z 5, and Muzzle sits
            // just past it at z 6.
            m.Box(0, 3, 1, 1, 3, 4, suit);
            m.Box(0, 3, 5, 1, 3, 5, C(""));                   // the shoe
            m.Set(0, 4, 5, C(""));
            m.Muzzle = new Vector3(0.5f, 3.5f, 6);
            return m;
        }

        public static VoxelModel Law()
        {
            var m = new VoxelModel();
            Color32 skin = C("");
            Color32 gold = C("f2c12e");
            Color32 spot = C("");
            // yellow hoodie, dark sleeves, spotted trousers
            Body(m, skin, gold, C(""), Black, false, Black, 1, 2);
            m.Box(-1, 5, 1, 0, 6, 1, Black);                   // the emblem on the chest
            m.Set(-2, 3, 0, spot); m.Set(1, 2, -1, spot); m.Set(0, 1, 0, spot);
            Hair(m, Black, 10, true);   // short black hair
            // goatee and sideburns
            m.Set(-2, 9, 3, C("")); m.Set(1, 9, 3, C("")); m.Set(-1, 8, 3, Black); m.Set(0, 8, 3, Black);
            // earrings
            m.Set(-4, 9, 1, C("e8c040")); m.Set(3, 9, 1, C("e8c040"));
            // the spotted fur hat
            m.Box(-4, 13, -3,  3, 16, 4, C("f2f0ea"));
            // The hat block over x -4..3, y 13..16, z -3..4 overlaps the hair cap. Its top side
            // edges are cleared, its bottom row is recoloured, and then seven spot cells are
            // placed from the tuple list.
            m.Clear(-4, 16, -3, -4, 16, 4); m.Clear(3, 16, -3, 3, 16, 4);
            m.Box(-4, 13, -3, 3, 13, 4, C(""));
            foreach (var (x, y, z) in new[] { (-3, 15, 4), (1, 14, 4), (2, 16, 2), (-2, 16, -1), (3, 14, 0), (-4, 14, 1), (0, 16, 3) })
                m.Set(x, y, z, spot);
            // the long sword slung over his shoulder
            for (int y = 0; y <= 11; y++)
            {
                // As y runs from 0 to 11, the blade climbs from y 3 to 14 at x 3, and y / 3 in
                // integer division moves it back one z cell every three steps: z -1 for y 0..2, -2
                // for 3..5, -3 for 6..8 and -4 for 9..11. Cells with y below 9 take the first
                // colour argument and the last three take the second.
                m.Set(3, 3 + y, -1 - y / 3, y < 9 ? C("") : C(""));
            }
            m.Set(3, 7, 0, skin);
            m.Muzzle = new Vector3(0, 9, 4);
            return m;
        }

        public static VoxelModel Akainu()
        {
            var m = new VoxelModel();
            Color32 skin = C("c98d68");
            Color32 suit = C("a8202a");
            Color32 suitDk = C("6a1018");
            Color32 black = C("");
            Color32 fist = C("f2f2ee");
            Color32 grey = C("");
            Color32 yellow = C("e8c040");
            // red suit, fists held out
            Body(m, skin, suit, suit, Black, true, null, 2, 2);
            // Each listed coordinate on the suit is recoloured to the darker shade.
            foreach (var (x, y, z) in new[] { (-2, 6, 1), (1, 4, 1), (0, 7, 0), (-2, 2, 0), (1, 1, -1) })
                m.Set(x, y, z, suitDk);                        // darker flecks on the suit
            m.Box(-3, 2, -2, 2, 7, -2, black);               // the coat over his shoulders
            m.Box(-4, 7, -2, 3, 7, 1, black);
            Hair(m, Black, 10, false);
            // The cap covers y 14..15 above the head. The next box recolours its lower row, and a
            // one-row peak sits at z 4.
            m.Box(-3, 14, -2, 2, 15, 3, black);               // cap
            m.Box(-3, 14, -2, 2, 14, 3, C(""));
            m.Box(-2, 14, 4, 1, 14, 4, C(""));
            m.Box(-2, 12, 3, 1, 12, 3, Black);
            // the big fists
            m.Box(-3, 6, 3, -3, 7, 4, fist); m.Box(2, 6, 3, 2, 7, 4, fist);
            m.Box(-4, 5, 4, -2, 8, 5, fist); m.Box(1, 5, 4, 3, 8, 5, fist);
            m.Set(-3, 8, 5, yellow); m.Set(2, 5, 5, yellow);
            m.Set(-4, 6, 5, grey); m.Set(3, 7, 5, grey);
            m.Set(2, 9, 4, C("")); m.Set(-3, 9, 5, C(""));
            m.Muzzle = new Vector3(0, 6.5f, 6);
            return m;
        }

        public static VoxelModel Shanks()
        {
            var m = new VoxelModel();
            Color32 skin = C("");
            Color32 coat = C("");
            Color32 red = C("c83028");
            // white shirt, cloak over the shoulders, red hair
            Body(m, skin, C("f2f2ee"), C(""), C(""), false, null, 1, 2);
            m.Box(-1, 4, 1, 0, 7, 1, skin);                    // open shirt
            m.Box(-2, 4, -1, 1, 4, 1, C(""));                    // sash
            // Body's left side arm (x -3, y 4..7, z -1..0) is removed and nothing is drawn in its
            // place. The cloak then covers that side from x -4.
            m.Clear(-3, 4, -1, -3, 7, 0);                          // the missing arm
            m.Box(-4, 3, -2, 3, 7, -2, coat);                 // the cloak
            m.Box(-4, 7, -2, 3, 7, 1, coat);
            m.Box(-4, 3, -2, -4, 7, 1, coat);
            Hair(m, red, 9, true);                          // red hair over his forehead
            // the scars over his left eye
            m.Set(-3, 12, 3, C("")); m.Set(-2, 11, 3, C("")); m.Set(-1, 10, 3, C("")); m.Set(-2, 9, 3, C("")); m.Set(-3, 10, 3, C(""));
            // the sword arm held out in front
            m.Clear(2, 4, -1, 2, 7, 0);
            // After the same clearing on the right, the sleeve reaches to z 2, the hand is at z 3,
            // a hilt cell at z 4 and a guard at z 5 spanning y 6..8.
            m.Box(2, 6, -1, 2, 7, 2, C("f2f2ee"));
            m.Box(2, 6, 3, 2, 7, 3, skin);
            m.Set(2, 7, 4, Black);
            m.Box(2, 6, 5, 2, 8, 5, C("e8c040"));
            // The blade moves forward one cell per d, from z 6 to 12, and rises one row every
            // three cells: y 7 for d 0..2, y 8 for 3..5 and y 9 for d 6.
            for (int d = 0; d < 7; d++)
            {
                m.Set(2, 7 + d / 3, 6 + d, C(""));
            }
            // Muzzle at z 7 lies near the start of the blade.
            m.Muzzle = new Vector3(2.5f, 7.5f, 7);
            return m;
        }

        /// ============================ PROPS + TILES ==========================

        public static VoxelModel MagmaBall()
        {
            // A 3 by 3 by 3 cube centred on the origin, from -1 to 1 on each axis, with three of
            // its surface cells recoloured.
            var m = new VoxelModel();
            m.Box(-1, -1, -1, 1, 1, 1, C(""));
            m.Set(0, 1, 1, C("")); m.Set(-1, 0, 1, C("")); m.Set(1, -1, 0, C(""));
            return m;
        }

        public static VoxelModel LavaPool()
        {
            // round lava pool
            var m = new VoxelModel();
            // Loops a 12 by 12 grid (x, z -6..5) on the single layer y 0, measuring distance from
            // each cell's centre at +0.5 so the disc is symmetric about the grid's middle. Cells
            // farther than 6 are skipped, those nearer than 3 take the inner colour, and the ring
            // between alternates by (x + z) parity. For example, x 5, z 5 gives sqrt(5.5² + 5.5²)
            // ≈ 7.78 and is skipped, while x -1, z 0 gives ≈ 0.71 and is inner.
            for (int x = -6; x <= 5; x++)
                for (int z = -6; z <= 5; z++)
                {
                    float d = Mathf.Sqrt((x + 0.5f) * (x + 0.5f) + (z + 0.5f) * (z + 0.5f));
                    if (d > 6f) continue;
                    m.Set(x, 0, z, d < 3f ? C("") : ((x + z) & 1) == 0 ? C("") : C("e85a14"));
                }
            return m;
        }

        // ----- stage bases: a 12x12 plate with a picture on top ---------

        private static void Bevel(VoxelModel m, int x0, int y0, int z0, int x1, int y1, int z1)
        {
            // Deletes the eight corner cells of an inclusive box by taking every combination of
            // the two x, two y and two z bounds. Garp's torso, x -4..3, y 5..12, z -2..2, loses
            // (-4, 5, -2), (3, 12, 2) and six others. If both bounds on an axis are equal, the
            // same cell is visited twice.
            foreach (int x in new[] { x0, x1 })
                foreach (int y in new[] { y0, y1 })
                    foreach (int z in new[] { z0, z1 })
                        m.Del(x, y, z);
        }

        /// <summary>A two-layer plate: top colour over the side colour, corners cut.</summary>
        private static VoxelModel Plate(Color32 top, Color32 side, int half = 6)
        {
            // With the default half of 6, both layers cover x and z from -6 to 5: the side colour
            // at y 0 and the top colour at y 1. Each Clear removes a one-cell column through both
            // layers at one corner. Top is 2, the first row above the plate, where builders place
            // props such as GrassBase's y 2 cells.
            var m = new VoxelModel();
            m.Box(-half, 0, -half, half - 1, 0, half - 1, side);
            m.Box(-half, 1, -half, half - 1, 1, half - 1, top);
            m.Clear(-half, 0, -half, -half, 1, -half);
            m.Clear(half - 1, 0, half - 1, half - 1, 1, half - 1);
            m.Clear(-half, 0, half - 1, -half, 1, half - 1);
            m.Clear(half - 1, 0, -half, half - 1, 1, -half);
            m.Top = 2f;
            return m;
        }

        /// <summary>Scatter a colour over the top voxels in a fixed pattern for texture.</summary>
        private static void Speckle(VoxelModel m, Color32 c, int seed, int every = 5)
        {
            // The loops cover x and z from -6 to 5 whatever half was given to Plate, and they
            // repaint only the top row y 1. The outer (r + every) % every keeps the remainder
            // non-negative, because % in C# takes the sign of the dividend. With seed 1 and every
            // 4, x -5, z -6 gives -35 - 78 + 1 = -112, remainder 0, so it is painted; x -6, z -6
            // gives -119, which becomes -3 and then 1, so it is not.
            for (int x = -6; x <= 5; x++)
                for (int z = -6; z <= 5; z++)
                    if (((x * 7 + z * 13 + seed) % every + every) % every == 0)
                        m.Paint(x, 1, z, x, 1, z, c);
        }

        public static VoxelModel GrassBase()
        {
            var m = Plate(C("6cc04a"), C(""));
            Speckle(m, C("5aa83c"), 1, 4);
            // Props at y 2 stand on three corners just inside the cleared corner columns, at x and
            // z -5 or 4.
            m.Set(-5, 2, -5, C("f28a2a")); m.Set(4, 2, -5, C("f28a2a")); m.Set(-5, 2, 4, C(""));
            return m;
        }

        public static VoxelModel DojoBase()
        {
            var m = Plate(C("c8a872"), C(""));
            // x takes -6, -3, 0 and 3, giving one full line along z in every third column.
            for (int x = -6; x <= 5; x += 3) m.Paint(x, 1, -6, x, 1, 5, C("a88a58"));
            return m;
        }

        public static VoxelModel MarbleBase()
        {
            var m = Plate(C("eeeae0"), C("b8b4aa"));
            Speckle(m, C("f2d24a"), 3, 6);
            return m;
        }

        public static VoxelModel CloudBase()
        {
            // Built without Plate: a shade layer over x -6..5, z -5..4 at y 0 sits under a wider
            // two-row body over x -7..6, z -6..5. Bevel cuts the body's eight corners, bulges
            // stick out at x -8, x 7 and z 6, and three single cells rise to y 3. Top is 3, above
            // rows 0..2.
            var m = new VoxelModel();
            Color32 c = C("f5f5fa"), shade = C("dcdeeb");
            m.Box(-6, 0, -5, 5, 0, 4, shade);
            m.Box(-7, 1, -6, 6, 2, 5, c);
            Bevel(m, -7, 1, -6, 6, 2, 5);
            m.Box(-8, 1, -2, -8, 2, 1, shade);
            m.Box(7, 1, -1, 7, 2, 2, shade);
            m.Box(-3, 1, 6, 2, 2, 6, shade);
            m.Set(-6, 3, -4, c); m.Set(-5, 3, -5, c); m.Set(5, 3, 3, c);
            m.Top = 3f;
            return m;
        }

        public static VoxelModel EmberBase()
        {
            var m = Plate(C("3a3030"), C("241e1e"));
            // Two patterns are laid in turn, every 6 with seed 2 and then every 11 with seed 5.
            // Cells picked by both are painted twice, with the second colour last.
            Speckle(m, C(""), 2, 6);
            Speckle(m, C(""), 5, 11);
            return m;
        }

        public static VoxelModel GooBase()
        {
            var m = Plate(C(""), C(""));
            Speckle(m, C(""), 4, 5);
            m.Set(-5, 2, 3, C("")); m.Set(4, 2, -4, C("6ac85a"));
            return m;
        }

        public static VoxelModel WoodBase()
        {
            var m = Plate(C("a8783e"), C(""));
            // Paints every second column, x -6, -4, ..., 4, as six lines along z.
            for (int x = -6; x <= 5; x += 2) m.Paint(x, 1, -6, x, 1, 5, C("94682f"));
            return m;
        }

        public static VoxelModel IceBase()
        {
            var m = Plate(C("cdeefc"), C("8ccbe8"));
            Speckle(m, C(""), 6, 5);
            // Small raised blocks at opposite corners: x, z -6..-5 over y 2..3, and a single row
            // at x, z 4..5 on y 2.
            m.Box(-6, 2, -6, -5, 3, -5, C("")); m.Box(4, 2, 4, 5, 2, 5, C(""));
            return m;
        }

        public static VoxelModel WaterBase()
        {
            var m = Plate(C(""), C(""));
            Speckle(m, C(""), 2, 7);
            Speckle(m, C(""), 1, 5);
            return m;
        }

        public static VoxelModel CannonballBase()
        {
            var m = Plate(C(""), C(""));
            var iron = C("232326");
            m.Box(3, 2, 3, 4, 3, 4, iron); m.Box(-5, 2, 3, -4, 3, 4, iron); m.Box(3, 2, -5, 4, 3, -4, iron);
            return m;
        }

        public static VoxelModel SteelBase()
        {
            var m = Plate(C(""), C("3e5675"));
            // x takes -6, -3, 0 and 3 on both the front edge z 5 and the back edge z -6. A
            // two-cell mark at x -1..0 on the front edge follows.
            for (int x = -6; x <= 5; x += 3) { m.Set(x, 1, 5, C("")); m.Set(x, 1, -6, C("")); }
            m.Box(-1, 1, 5, 0, 1, 5, C("f2c230"));
            return m;
        }

        public static VoxelModel TombBase()
        {
            var m = Plate(C("4a4458"), C(""));
            Speckle(m, C(""), 3, 4);
            // A stone at the back corner spans x -6..-5, z -6, y 2..4 with one more cell at y 5. A
            // shorter stone at x 4..5 reaches y 3.
            m.Box(-6, 2, -6, -5, 4, -6, C("")); m.Set(-6, 5, -6, C(""));
            m.Box(4, 2, -6, 5, 3, -6, C("")); return m;
        }

        public static VoxelModel PinkBase()
        {
            var m = Plate(C(""), C(""));       // checkerboard
            // Cells with an even x + z are repainted, such as (-6, -6) and (-5, -5) but not (-6,
            // -5); & 1 gives the parity for negative sums as well, through two's complement.
            for (int x = -6; x <= 5; x++)
                for (int z = -6; z <= 5; z++)
                    if (((x + z) & 1) == 0) m.Paint(x, 1, z, x, 1, z, C(""));
            return m;
        }

        public static VoxelModel LabBase()
        {
            var m = Plate(C("e8eef2"), C(""));       // gridlines
            // Lines at x -6, -3, 0 and 3 run along z. A box prop at x 4..5, y 2..4, z -5..-4
            // carries one more cell at y 5.
            for (int x = -6; x <= 5; x += 3) m.Paint(x, 1, -6, x, 1, 5, C(""));
            m.Box(4, 2, -5, 5, 4, -4, C(""));
            m.Set(4, 5, -5, C(""));
            return m;
        }

        public static VoxelModel MarineBase()
        {
            var m = Plate(C(""), C(""));
            // Two strips two cells wide, along x at z -1..0 and along z at x -1..0, cross in a 2
            // by 2 centre.
            m.Paint(-6, 1, -1, 5, 1, 0, C(""));  // crossing lines
            m.Paint(-1, 1, -6, 0, 1, 5, C(""));
            return m;
        }

        public static VoxelModel SubBase()
        {
            var m = Plate(C("f2c12e"), C(""));
            // Two cells at x -1..0 on the back edge z -6 of the top layer.
            m.Box(-1, 1, -6, 0, 1, -6, C(""));  // a mark on one edge
            return m;
        }

        public static VoxelModel KujaBase()
        {
            var m = Plate(C(""), C(""));
            Speckle(m, C("c86a9a"), 2, 6);
            return m;
        }

        public static VoxelModel MagmaBase()
        {
            // dark rock with glowing cracks across it
            var m = Plate(C(""), C(""));
            Color32 crack = C("");
            Color32 glow = C("");
            // One crack runs along z -1 for x -4..2 and another along x 1 for z -4..3; they meet
            // at (1, -1), which then takes the glow colour. Two short cracks follow along the
            // plate's edges.
            m.Paint(-4, 1, -1, 2, 1, -1, crack);
            m.Paint(1, 1, -4, 1, 1, 3, crack);
            m.Set(1, 1, -1, glow);
            m.Paint(-6, 1, 2, -6, 1, 4, crack); m.Paint(3, 1, 5, 5, 1, 5, crack);
            return m;
        }

        public static VoxelModel MineBase()
        {
            var m = Plate(C(""), C("5a4430"));
            // A 3 by 3 patch at x, z 3..5 on y 2 has a brighter cell above it at y 3, and one more
            // cell stands near the opposite x corner.
            m.Box(3, 2, 3, 5, 2, 5, C("f2c230"));
            m.Set(4, 3, 4, C("ffe070"));
            m.Set(-5, 2, 4, C("f2c230"));
            return m;
        }

        /// ---------- World Government -------------

        public static VoxelModel Garp()
        {
            // a wide, solid Marine in a white coat
            var m = new VoxelModel();
            // Built without Body on a larger scale: three-cell legs up to y 4, a torso at y 5..12
            // and a head at y 14..20, so none of Body's coordinates apply. Muzzle at x -0.5, z 5
            // lies in front of the forearm bar across the chest at z 2..3.
            Color32 skin = C("c98c5c");
            Color32 skinDk = C("a86c40");
            Color32 suit = C("eeeeea");
            Color32 suitDk = C("d2d2ce");
            Color32 shirt = C("");
            Color32 buckle = C("");
            Color32 white = C("fafaf6");
            Color32 lining = C("");
            Color32 gold = C("ecc84a");
            Color32 braid = C("c8a030");
            Color32 red = C("b02838");
            Color32 darkRed = C("");
            Color32 grey = C("82827e");
            // legs and boots
            m.Box(-3, 0, -1, -1, 4, 1, suit); m.Box(0, 0, -1, 2, 4, 1, suit);
            m.Paint(-1, 1, -1, 0, 4, 1, suitDk);   // leg joints
            m.Box(-3, 0, 2, -1, 0, 2, Black); m.Box(0, 0, 2, 2, 0, 2, Black);
            // wide torso
            m.Box(-4, 5, -2, 3, 12, 2, suit);
            // The torso box on the previous line is filled first, so this Bevel can remove its
            // eight corners before the shirt and buckle are added on its front.
            Bevel(m, -4, 5, -2, 3, 12, 2);
            m.Box(-1, 9, 3, 0, 12, 3, shirt); m.Box(-2, 11, 3, 1, 12, 3, shirt);
            m.Box(-1, 9, 4, 0, 11, 4, buckle);
            m.Set(-1, 12, 4, buckle); m.Set(0, 12, 4, buckle);             // buckle
            m.Set(-2, 10, 3, suitDk); m.Set(1, 10, 3, suitDk);
            m.Set(-1, 6, 3, suitDk); m.Set(-1, 5, 3, suitDk);
            // big shoulders and arms
            m.Box(-6, 7, -1, -5, 11, 1, suit); m.Box(4, 7, -1, 5, 11, 1, suit);
            m.Box(-5, 7, 2, 4,  8, 3, suit);
            m.Paint(-5, 7, 3, 4, 7, 3, suitDk);
            m.Box(-5, 9, 3, -5, 9, 3, skin); m.Box(3, 9, 3, 4, 9, 3, skin);
            m.Set(4, 8, 4, skin);
            m.Box(-6, 7, 2, -6, 8, 2, C("")); m.Box(5, 7, 2, 5, 8, 2, C(""));

            // the white coat over his shoulders
            m.Box(-7, 12, -3, 6, 13, 1, white);
            m.Box(-7, 1, -3, 6, 11, -3, white);
            m.Box(-6, 2, -2, 5, 11, -2, lining);   // lining down the back

            m.Box(-8, 2, -2, -8, 12, 1, white); m.Box(7, 2, -2, 7, 12, 1, white);
            m.Box(-7, 2, 1, -7, 11, 1, lining); m.Box(6, 2, 1, 6, 11, 1, lining);
            // The coat hem at x -9 and 8 alternates by row: red at y 2 and 4, Black at y 3.
            for (int y = 2; y <= 4; y++) { m.Box(-9, y, -2, -9, y, 0, (y & 1) == 0 ? red : Black); m.Box(8, y, -2, 8, y, 0, (y & 1) == 0 ? red : Black); }
            // the coat's sleeves and gold epaulettes
            m.Box(-9, 5, -2, -9, 11, 0, white); m.Box(8, 5, -2, 8, 11, 0, white);
            m.Set(-9, 6, 1, gold); m.Set(8, 6, 1, gold);
            m.Box(-8, 13, -2, -5, 14, 1, gold); m.Box(4, 13, -2, 7, 14, 1, gold);
            // The fringe hangs at x -9 and 8 over y 11..13. z -2 and 0 take gold and z -1 and 1
            // take braid, by z parity.
            for (int z = -2; z <= 1; z++)
            {
                m.Box(-9, 11, z, -9, 13, z, (z & 1) == 0 ? gold : braid);           // fringe of the epaulettes
                m.Box(8, 11, z, 8, 13, z, (z & 1) == 0 ? gold : braid);
            }
            m.Box(-7, 11, 2, -5, 12, 2, braid); m.Box(4, 11, 2, 6, 12, 2, braid);

            // head
            m.Box(-1, 13, -1, 0, 13, 1, skin);
            m.Box(-3, 14, -2,  2, 20, 3, skin);
            Bevel(m, -3, 14, -2, 2, 20, 3);
            m.Box(-4, 17, 0, -4, 18, 1, skin); m.Box(3, 17, 0, 3, 18, 1, skin);
            // hair on top and at the back
            m.Box(-3, 21, -2,  2, 21, 2, darkRed); m.Box(-3, 16, -3, 2, 21, -3, darkRed);
            // With the top and the back wall at z -3 from y 16, these side pieces at x -4 and 3
            // complete the hair. The grey and darkRed single cells that follow break up the
            // outline.
            m.Box(-4, 18, -2, -4, 21, -1, darkRed); m.Box(3, 18, -2, 3, 21, -1, darkRed);
            m.Box(-3, 20, 3, 2, 21, 3, darkRed);
            m.Set(-3, 22, 0, grey); m.Set(-1, 22, 1, darkRed); m.Set(1, 22, -1, grey);
            m.Set(2, 22, 1, darkRed); m.Set(0, 22, -2, darkRed); m.Set(-2, 21, 3, grey); m.Set(1, 20, 3, grey);
            m.Set(-4, 20, 0, grey); m.Set(3, 19, 0, grey);
            // brows and eyes
            m.Box(-3, 19, 3, -1, 19, 3, Black); m.Box(1, 19, 3, 2, 19, 3, Black);
            m.Set(-2, 18, 3, Black); m.Set(1, 18, 3, Black);
            m.Set(-3, 18, 3, skinDk); m.Set(2, 18, 3, skinDk); m.Set(-3, 20, 3, C(""));
            m.Set(-2, 17, 3, C(""));
            // grin
            m.Box(-2, 15, 3, 1, 16, 3, White);
            m.Set(-1, 15, 3, C("")); m.Set(0, 16, 3, C(""));
            m.Set(-3, 16, 3, Black); m.Set(2, 16, 3, Black); m.Box(-2, 14, 3, 1, 14, 3, Black);
            // beard
            m.Box(-3, 14, 2, -3, 16, 2, darkRed); m.Box(2, 14, 2, 2, 16, 2, darkRed);
            m.Box(-1, 13, 2, 0, 13, 3, darkRed);
            m.Box(-2, 14, 4, 1, 14, 4, darkRed);
            m.Set(-1, 13, 4, darkRed);
            // Muzzle sits in front of the face and forearms, centred at x -0.5.
            m.Muzzle = new Vector3(-0.5f, 8, 5);
            return m;
        }

        public static VoxelModel Moria()
        {
            // a huge figure in a coat, with a tall head and horns
            var m = new VoxelModel();
            // The tallest build here: legs and belt at y 0..5, belly at y 6..12, coat up to y 16,
            // neck at y 16..19, head at y 20..29 and hair reaching y 38. Muzzle at y 23, z 6 lies
            // in front of the mouth boxes at y 21..26, z 4.
            Color32 bone   = C("");
            Color32 teeth  = C("");
            Color32 coat   = C("");
            Color32 coatDk = C("");
            Color32 trim    = C("d8c27a");
            Color32 trimDk  = C("b89c58");
            Color32 whi  = C("ecebf2");
            Color32 bwh  = C("");
            Color32 bll  = C("");
            Color32 belly   = C("3c5844");
            Color32 bellyDk = C("2a4232");
            Color32 pants   = C("e89a2a");
            Color32 belt    = C("f0c040");
            Color32 red  = C("");
            Color32 mouth   = C("7a1828");
            Color32 hair    = C("");
            Color32 hairDk  = C("");
            Color32 ws   = C("");
            Color32 band = C("");
            Color32 cuff = C("");
            Color32 rd   = C("e8889a");

            m.Box(-5, 0, -2, -2, 3, 1, pants); m.Box(1, 0, -2, 4, 3, 1, pants);
            m.Box(-5, 0, 2, -2, 0, 2, Black); m.Box(1, 0, 2, 4, 0, 2, Black);
            m.Box(-6, 4, -3, 5, 5, 3, pants);
            m.Paint(-6, 5, 3, 5, 5, 3, belt);
            m.Set(-3, 4, 3, belt); m.Set(2, 4, 3, belt);
            // the patterned belly
            m.Box(-6, 6, -3,  5, 12, 3, belly);
            m.Box(-5, 7, 4, 4, 11, 4, belly);
            Bevel(m, -6, 6, -3, 5, 12, 3);
            // z is the height here. A cell is darkened when x + z or x - z is a multiple of 4,
            // which draws two families of diagonals crossing every four cells; at z 6, for
            // example, x -2 and x 2 satisfy both tests. Each hit is painted on the bulge layer z 4
            // and on the belly front z 3.
            for (int z = 6; z <= 12; z++)
                for (int x = -5; x <= 4; x++)
                    if (((x + z) & 3) == 0 || ((x - z) & 3) == 0)
                    {
                        m.Paint(x, z, 4, x, z, 4, bellyDk);
                        m.Paint(x, z, 3, x, z, 3, bellyDk);
                    }
            m.Box(-2, 12, 4,  1, 13, 5, whi); m.Box(-3, 10, 5, 2, 11, 5, whi);
            m.Box(-4,  8, 5, 3,  9, 5, bwh);
            m.Box(-3, 7, 6, 2, 7, 6, whi); m.Box(-3, 10, 6, 2, 10, 6, bwh);
            m.Set(-4, 7, 5, whi); m.Set(3, 7, 5, whi);
            m.Box(-2, 14, 4,  1, 14, 5, bll);
            m.Set(-3, 14, 5, bll); m.Set(2, 14, 5, bll); m.Set(-1, 13, 6, bll);

            // the coat
            m.Box(-8,  2, -4, 7, 15, -4, coat);
            m.Box(-8,  2, -3, -7, 15, 3, coat); m.Box(6, 2, -3, 7, 15, 3, coat);
            m.Box(-7, 3, -3, -7, 14, 2, coatDk); m.Box(6, 3, -3, 6, 14, 2, coatDk);
            m.Box(-8, 2, 4, -6, 14, 4, coat);  m.Box(5, 2, 4, 7, 14, 4, coat);
            m.Box(-6, 4, 5, -6, 14, 5, trim); m.Box(5, 4, 5, 5, 14, 5, trim);
            // studs down the front edges
            for (int z = 4; z <= 14; z += 3) { m.Set(-6, z, 5, trimDk); m.Set(5, z, 5, trimDk); }
            m.Box(-8, 15, -3, 7, 16, 3, trim);
            m.Paint(-8, 16, -3, 7, 16, 3, trimDk);
            m.Box(-6, 15, 4, -3, 16, 4, trim); m.Box(2, 15, 4, 5, 16, 4, trim);

            // arms
            m.Box(-9, 15, -4,  -9, 17, -2, coat);
            m.Box(8, 15, -4,  8, 17, -2, coat);
            m.Box(-10,  6, -2, -9, 15, 1, coat);  m.Box(8, 6, -2, 9, 15, 1, coat);
            m.Box(-10, 10, -2, -9, 10, 1, band);   m.Box(8, 10, -2, 9, 10, 1, band);
            m.Set(-10, 10, 2, trim); m.Set(9, 10, 2, trim); m.Set(-9, 10, 2, band); m.Set(8, 10, 2, band);
            m.Box(-11, 5, -2, -9, 6, 2, cuff);  m.Box(8, 5, -2, 10, 6, 2, cuff);

            m.Box(-10, 2, -1, -9, 4, 1, coat); m.Box(8, 2, -1,  9, 4, 1, coat);
            m.Set(-11, 1, 0, coat); m.Set(-10, 1, 1, coat); m.Set(10, 1, 0, coat); m.Set(9, 1, 1, coat);

            // neck
            m.Box(-2, 16, -1, 1, 19, 2, bone);
            // The neck front alternates colours by row, with x -1 and x 0 taking opposite colours,
            // which gives a checker.
            for (int y = 16; y <= 19; y++) { m.Set(-1, y, 3, (y & 1) == 0 ? ws : teeth); m.Set(0, y, 3, (y & 1) == 0 ? teeth : ws); }

            // the tall head
            m.Box(-5, 20, -2, 4, 29, 3, bone);
            // The head's corners are cut before the face pieces at z 4..5 are added in front of
            // it.
            Bevel(m, -5, 20, -2, 4, 29, 3);
            m.Box(-4, 20, 4, 3, 27, 4, bone);
            m.Clear(-4, 20, 4, -4, 20, 4);
            m.Clear(3, 20, 4, 3, 20, 4);
            // The mouth boxes at z 4 come first; the grin cells below then recolour part of them,
            // so this order is what makes the teeth show.
            m.Box(-3, 22, 4,  2, 25, 4, mouth); m.Box(-2, 21, 4, 1, 26, 4, mouth);
            m.Box(-1, 22, 3, 0, 25, 3, C(""));
            m.Box(-2, 26, 5, 1, 26, 5, red); m.Box(-2, 21, 5, 1, 21, 5, red);
            m.Set(-3, 26, 4, red); m.Set(2, 26, 4, red); m.Set(-3, 21, 4, red); m.Set(2, 21, 4, red);
            m.Box(-4, 23, 4, -4, 24, 4, Black); m.Box(3, 23, 4, 3, 24, 4, Black);
            // the big grin
            m.Box(-2, 25, 4, 1, 25, 4, White);
            m.Set(-3, 25, 4, White); m.Set(2, 25, 4, White);
            m.Set(-2, 24, 4, White); m.Set(0, 24, 4, White); m.Set(2, 24, 4, White);
            m.Box(-2, 22, 4,  1, 22, 4, White); m.Set(-1, 23, 4, White); m.Set(1, 23, 4, White);
            m.Set(-1, 21, 4, rd); m.Set(0, 21, 4, rd);
            // eyes and brows
            m.Box(-3, 27, 5, 2, 27, 5, teeth);
            m.Box(-1, 28, 5,  0, 28, 5, teeth);
            m.Set(-3, 28, 4, Black); m.Set(2, 28, 4, Black); m.Set(-4, 29, 4, Black); m.Set(3, 29, 4, Black);
            m.Set(-1, 29, 4, ws); m.Set(0, 30, 4, ws);

            // horns
            m.Box(-6, 25, 0, -6, 27, 1, bone);  m.Set(-7, 27, 0, bone); m.Set(-7, 28, 0, bone); m.Set(-8, 29, 0, teeth);
            // This right horn mirrors the left one on the line above through x and -1-x, with bone
            // cells stepping out to x 6 and up to y 28 and a tip at x 7, y 29.
            m.Box(5, 25, 0,  5, 27, 1, bone);  m.Set(6, 27, 0, bone); m.Set(6, 28, 0, bone); m.Set(7, 29, 0, teeth);

            // the hair on top
            m.Box(-4, 30, -2, 3, 30, 3, hair);
            m.Box(-5, 24, -3, 4, 30, -3, hair);
            m.Box(-4, 29, 4,  3, 30, 4, hair);
            m.Set(-1, 29, 4, bone); m.Set(0, 29, 4, bone); m.Set(-1, 30, 4, bone);
            // The spire narrows upward: 4 by 2 by 5 at y 31..32, 2 by 2 by 3 at y 33..35, a 2 by 2
            // by 3 block at y 36..37 shifted forward, and two cells at y 38.
            m.Box(-2, 31, -2, 1, 32, 2, hair);
            m.Box(-1, 33, -1,  0, 35, 1, hairDk);
            m.Box(-1, 36, 0, 0, 37, 2, hair);
            m.Set(0, 38, 2, hairDk); m.Set(-1, 38, 3, hairDk);
            m.Paint(-2, 31, -2, -2, 32, 2, hairDk);
            Color32 zns = C("f4f2ea");

            // Tufts at x -5..-6 and 4..5 climb to y 33 on each side of the spire, mirrored through
            // x and -1-x.
            m.Box(-5, 30, 3, -5, 31, 4, zns); m.Set(-6, 32, 3, zns); m.Set(-6, 33, 4, zns);
            m.Box( 4, 30, 3,  4, 31, 4, zns); m.Set(5, 32, 3, zns); m.Set(5, 33, 4, zns);
            m.Muzzle = new Vector3(-0.5f, 23, 6);
            return m;
        }

        public static VoxelModel Hancock()
        {
            // Built without Body. One leg is drawn only to y 3 and the other to y 7, and the dress
            // boxes wrap them from y 2. Muzzle at (-3, 11.5, 5) is just in front of the raised
            // hand cells at x -3, y 11..12, z 4.
            var m = new VoxelModel();
            Color32 skin = C("fae2ce");
            Color32 dress = C("c41e30");
            Color32 dressDk = C("8e1420");
            Color32 pink = C("f07aa8");
            Color32 nc = C("");
            Color32 green = C("5aaa4a");
            Color32 shirt = C("");
            Color32 cape = C("");
            Color32 chain = C("c4cce8");
            Color32 gold = C("e8c040");
            Color32 black = C("141218");
            Color32 hairShine = C("3a3448");

            // legs and shoes
            m.Box(-2, 0, -1, -1, 3, 0, skin); m.Box(0, 0, -1, 1, 7, 0, skin);
            m.Box(-2, 0, 1, -1, 0, 1, dressDk); m.Box(0, 0, 1, 1, 0, 1, dressDk);
            // the long red dress
            m.Box(-3, 2, -2, -1,  8, 1, dress); m.Box(0, 4, -2, 2, 8, -1, dress); m.Box(2, 2, -2, 2,  8, 1, dress);
            m.Box(-3, 2,  2, -1,  8, 2, dress);
            m.Box(1, 3, 1,  1,  8, 1, shirt);
            // pattern on the dress
            m.Set(-2, 3, 2, green);
            m.Set(-3, 4, 2, green);
            m.Set(-2, 6, 2, nc);
            m.Set(-1, 5, 2, green);
            m.Set(-3, 7, 2, green);
            m.Set(2, 5, 1, green);
            m.Set(2, 3, 0, nc);
            // the bodice
            m.Box(-3, 8, -2, 2, 8, 2, nc);
            // Above the bodice row at y 8, which spans the full dress width, the upper body
            // narrows to x -2..1 over y 9..12.
            m.Box(-2, 9, -1, 1, 12, 1, dress);
            m.Box(-2, 9, 2, 1, 9, 2, pink); m.Set(-1, 9, 3, gold); m.Set(0, 9, 3, gold);
            m.Box(-2, 10, 2, 1, 12, 2, dress); m.Box(-1, 10, 2, 0, 12, 2, skin);
            m.Set(-2, 11, 2, pink); m.Set(1, 11, 2, pink); m.Set(-2, 12, 2, pink); m.Set(1, 12, 2, pink);
            m.Set(-1, 10, 2, pink); m.Set(0, 10, 2, pink);
            // the cape behind her
            m.Box(-4, 2, -3, 3, 13, -3, cape);
            m.Box(-4, 4, -2, -4, 12, -2, chain);
            m.Box(3, 4, -2, 3, 12, -2, chain);
            m.Box(-4, 13, -2, -3,  13, 1, gold); m.Box(2, 13, -2, 3, 13, 1, gold);
            m.Set(-4, 12, 1, gold); m.Set(3, 12, 1, gold);
            // arms
            m.Box(2, 10, 0, 2, 12, 1, dress);
            m.Box(3, 9, 1,  3, 10, 2, dress);
            m.Set(2, 9, 2, skin);
            m.Box(-3, 10, 0, -3, 12, 1, dress); m.Box(-3, 11, 2, -3, 11, 3, pink);
            m.Set(-3, 12, 3, dress); m.Set(-3, 11, 4, skin); m.Set(-3, 12, 4, skin);
            // neck
            m.Box(-1, 13, 0, 0, 13, 1, skin);
            // head
            m.Box(-3, 14, -2, 2, 19, 3, skin);
            // The head's corners are cut before the eyes, lips and fringe are placed on its front.
            Bevel(m, -3, 14, -2, 2, 19, 3);
            m.Box(-3, 17, 3, -2, 17, 3, black); m.Box(1, 17, 3, 2, 17, 3, black);
            m.Set(-2, 16, 3, C("24305e")); m.Set(1, 16, 3, C("24305e"));
            m.Set(-3, 16, 3, White); m.Set(2, 16, 3, White);
            m.Set(-2, 18, 3, C("2a2228")); m.Set(1, 18, 3, C("2a2228"));
            m.Box(-1, 15, 3,  0, 15, 3, C("d8465a"));   // lips
            m.Set(-3, 15, 3, C("")); m.Set(2, 15, 3, C(""));
            m.Box(-3, 20, -2,  2, 20, 2, black);
            m.Box(-3, 19, 4,  2, 19, 4, black); m.Box(-3, 20, 3,  2, 20, 3, black); // fringe
            // long black hair down the sides and back
            m.Box(-4, 15, -2, -4, 20, 1, black); m.Box(3, 15, -2, 3, 20, 1, black);
            m.Box(-4, 10, 2, -4, 19, 3, black); m.Box(3, 10, 2, 3, 19, 3, black);
            // The back hair sheet at z -3 runs from y 4 to 20, down past the waist, and the
            // highlight cells that follow recolour parts of it.
            m.Box(-3, 4, -3,  2, 20, -3, black);
            m.Box(-4, 12, -3, -4, 19, -3, black); m.Box(3, 12, -3, 3, 19, -3, black);
            m.Set(-2, 3, -3, black); m.Set(1, 3, -3, black);
            m.Paint(-3, 17, -3, 2, 17, -3, hairShine); // highlights in the hair
            m.Set(-4, 17, -1, hairShine); m.Set(3, 17, -1, hairShine);
            m.Set(-1, 11, -3, hairShine); m.Set(1, 7, -3, hairShine);
            m.Box(-5, 14, 1, -5, 16, 1, gold); m.Box(4, 14, 1, 4, 16, 1, gold);   // earrings
            m.Muzzle = new Vector3(-3f, 11.5f, 5);
            return m;
        }
        public static VoxelModel Nami()
        {
            // Built without Body. The staff and its cloud stand to her right, and Muzzle is placed
            // on the staff's top cell at (3, 19, 4).
            var m = new VoxelModel();
            Color32 skin = C("");
            Color32 cloth = C("f6f4ee");
            Color32 clothStripe = C("dcd8ce");
            Color32 orange = C("");
            Color32 limeBoots = C("");
            Color32 tangerine = C("f0862e");
            Color32 tangerineDk = C("d0661a");
            Color32 hairLight = C("faa850");
            Color32 staff = C("e2b23e");
            Color32 staffDk = C("b88a22");

            // legs and sandals
            m.Box(-2, 0, -1, -1, 4, 0, skin);
            m.Box( 0, 0, -1, 1, 4, 0, skin);
            m.Box(-2, 0, 1, -1, 0, 1, C("c8844a")); m.Box(0, 0, 1, 1, 0, 1, C("c8844a"));

            // skirt, then the top above it
            m.Box(-3, 5, -2,  2, 6, 2, cloth);
            m.Paint(-3, 5, 2, 2, 5, 2, clothStripe);
            m.Box(-2, 7, -1,  1, 10, 1, cloth);
            m.Box(-2,  9, 2, 1, 10, 2, cloth);
            m.Set(-1, 8, 2, clothStripe);                   // chest stripe
            m.Box(-3, 7, -2,  2, 7, 2, orange);           // belt
            m.Box(-1, 7, 3, 0, 7, 3, limeBoots);
            m.Set(-3, 6, 2, orange);
            m.Box(-1, 10, 2, 0, 10, 2, skin);
            // arms
            m.Box(-3, 8, -1, -3, 10, 0, cloth);
            m.Box(-4, 7, -1, -4, 8, 0, cloth);
            m.Set(-3, 6, 0, skin);   // wrist against the hip
            m.Box(2, 8, -1,  2, 10, 0, cloth);
            m.Box(2, 8, 1, 2, 8, 2, cloth);
            m.Set(2, 8, 3, skin);                          // wrist
            // the staff held upright in her hand
            for (int y = 0; y <= 18; y++) m.Set(3, y, 4, y % 5 == 0 ? staffDk : staff);
            // This caps the staff column filled by the loop just above at x 3, z 4, y 0..18, in
            // which every fifth row (0, 5, 10, 15) takes the darker colour.
            m.Set(3, 19, 4, limeBoots);
            m.Set(2, 8, 4, skin);

            // head
            m.Box(-1, 11, -1, 0, 11, 0, skin);
            m.Box(-3, 11, -2,  2, 16, 3, skin);
            Bevel(m, -3, 11, -2, 2, 16, 3);
            m.Box(-2, 13, 3, -2, 14, 3, C("")); m.Box(1, 13, 3, 1, 14, 3, C(""));
            m.Set(-2, 14, 3, Eye); m.Set(1, 14, 3, Eye);
            m.Set(-3, 14, 3, Black); m.Set(2, 14, 3, Black);
            m.Box(-1, 12, 3,  0, 12, 3, C("e07070"));
            m.Box(-3, 17, -2, 2, 17, 2, tangerine);        // hair on top
            m.Box(-2, 18, -1,  1, 18, 1, hairLight);
            // hair at the sides
            m.Box(-4, 12, -2, -4, 16, 2, tangerine);
            m.Box(3, 12, -2,  3, 16, 2, tangerine);
            m.Box(-3, 16, 3, 2, 16, 3, tangerine);          // fringe over the forehead
            m.Box(-3, 16, 4, 1, 16, 4, hairLight);
            m.Box(-3, 15, 4, -2, 15, 4, tangerine);
            m.Set(-3, 14, 4, tangerineDk);   // one tip nearly all the way down
            m.Set(2, 15, 4, tangerine);

            // long hair over one shoulder
            m.Box(3, 6, 0,  4, 12, 2, tangerine);
            m.Paint(4, 6, 0, 4, 12, 2, tangerineDk);         // front strands a shade darker
            m.Box(4, 13, 0, 4, 15, 1, tangerine);
            m.Set(3, 5, 1, hairLight);
            m.Set(4, 9, 2, hairLight);
            m.Box(-4, 9, 1, -4, 12, 2, tangerine);          // strands round the front of her arm

            // long hair down her back, curving out and back
            for (int y = 3; y <= 17; y++)
            {
                // off follows y % 4: 1 gives +1, 3 gives -1, and 0 or 2 give 0. w is 2 below y 6,
                // 3 for y 6..9 and 4 from y 10. The outer layer spans 2w cells, from -w+off to
                // w-1+off: y 5 gives off 1 and w 2, so x -1..2; y 10 gives off 0 and w 4, so x
                // -4..3.
                int off = y % 4 == 1 ? 1 : y % 4 == 3 ? -1 : 0;   // a soft curve out and back
                int w   = y >= 10 ? 4 : y >= 6 ? 3 : 2;
                m.Box(-w + off, y, -3, w - 1 + off, y, -3, tangerine);
                // The inner layer at z -4 covers only y 7..16 and is one cell narrower on each
                // side. It is darker on rows divisible by 4 (8, 12 and 16).
                if (y >= 7 && y <= 16)
                {
                    m.Box(-w + 1 + off, y, -4, w - 2 + off, y, -4, y % 4 == 0 ? tangerineDk : tangerine);
                }
            }

            // the small cloud at the top of the staff
            Color32 cloud = C("");
            Color32 cloudDk = C("");
            // The cloud block at x 5..8, y 17..18 gets its darker cells around it and then has its
            // own corners cut by Bevel. Eyes sit on its front at z 2 and the bolt cells hang below
            // at y 14..16.
            m.Box(5, 17, -1, 8, 18, 1, cloud);
            m.Box(6, 19, -1, 7, 19, 1, cloudDk);
            m.Box(4, 17, 0, 4, 17, 0, cloudDk);
            m.Box(9, 17, 0, 9, 18, 0, cloudDk);
            Bevel(m, 5, 17, -1, 8, 18, 1);
            m.Set(6, 18, 2, White); m.Set(7, 18, 2, White);
            m.Set(6, 17, 2, Black); m.Set(7, 17, 2, Black);
            m.Set(7, 16, 0, C("f2e040")); m.Set(6, 15, 0, C("f2e040")); m.Set(7, 14, 0, C("f2e040"));   // lightning bolt

            m.Muzzle = new Vector3(3, 19, 4);
            return m;
        }

        public static VoxelModel Vegapunk()
        {
            // the scientist: lab coat, a very tall head and hair piled on top
            var m = new VoxelModel();
            // Built without Body: legs to y 5, a coat over y 3..11, and a ten-row head at y 12..21
            // topped by piled hair up to y 30. Muzzle at (-0.5, 27, 0.5) lies inside the red hair
            // block at y 25..27.
            Color32 skin = C("");
            Color32 coat = C("");
            Color32 whi = C("eeeeea");
            Color32 bl = C("b8bec8");
            Color32 rd = C("d8403a");
            m.Box(-2, 0, -1, -1, 5, 0, C("")); m.Box( 0, 0, -1, 1,  5, 0, C(""));
            m.Box(-2, 0, 0, -1, 0, 1, C("")); m.Box( 0, 0, 0, 1, 0, 1, C(""));
            // lab coat
            m.Box(-3, 3, -2,  2, 11, 1, coat);
            m.Box(-1, 6, 2, 0, 11, 2, C(""));
            m.Box(-3, 3, 2, -2, 11, 2, coat); m.Box( 1, 3, 2,  2, 11, 2, coat);
            m.Set(-3, 10, 3, C("")); m.Set(-3, 9, 3, C("f2c230"));
            // sleeves and hands
            m.Box(-4, 6, -1, -4, 11, 0, coat); m.Box( 3, 6, -1, 3, 11, 0, coat);
            m.Box(-4, 5,  -1, -4, 5,  0, skin); m.Box( 3, 5,  -1, 3, 5,  0, skin);
            // the tall head
            m.Box(-3, 12, -2,  2, 21, 3, skin);
            Bevel(m, -3, 12, -2, 2, 21, 3);
            // the hair piled on top
            m.Box(-3, 21, -2,  2, 21, 3, bl);
            // The head's top row y 21 was bevelled and then refilled in full, corners included, by
            // the hair box just above. This inner box recolours the middle of that same row.
            m.Box(-2, 21, -1,  1, 21, 2, C("9aa2ae"));
            m.Box(-1, 22, 0, 0, 24, 1, bl);
            // The red block at y 25..27 is bevelled, then topped by a slightly smaller layer at y
            // 28, a stem at y 29..30 and a leaf at y 30.
            m.Box(-3, 25, -2,  2, 27, 3, rd);
            Bevel(m, -3, 25, -2, 2, 27, 3);
            m.Box(-2, 28, -1,  1, 28, 2, rd);
            m.Box(-1, 28, 0, 0, 28, 1, C(""));
            m.Set(1, 26, 3, C("f08a8a")); m.Set(2, 27, 2, C("f08a8a"));
            // a stem and leaf on top
            m.Box(0, 29, 0, 0, 30, 0, C(""));
            m.Box(1, 30, 0,  2, 30, 1, C("5ab84a"));
            m.Set(-2, 16, 3, Eye); m.Set(1, 16, 3, Eye);
            // brows
            m.Box(-3, 17, 3, -2, 17, 3, whi); m.Box(1, 17, 3, 2, 17, 3, whi);
            // nose and mouth
            m.Box(-1, 15, 4, 0, 15, 4, Darker(skin, 0.88f));
            // The white rows at y 13..14 and the pink rows at y 11..12 stand one cell off the face
            // at z 4; y 11 lies below the head's lowest row, y 12.
            m.Box(-3, 14, 4,  2, 14, 4, whi);
            m.Box(-2, 13, 4,  1, 13, 4, whi);
            m.Box(-1, 12, 4, 0, 12, 4, C("e8708a"));
            m.Box(-1, 11, 4, 0, 11, 4, C("e8708a"));
            m.Set(-1, 12, 3, C(""));
            m.Set(-3, 15, 3, C("f08a8a")); m.Set(2, 15, 3, C("f08a8a"));    // a little colour in the cheeks

            // hair down the sides and back of the head
            m.Box(-4, 13, -2, -4, 18, 1, whi); m.Set(-5, 17, 0, whi); m.Set(-5, 15, -1, whi); m.Set(-5, 13, 0, whi);
            m.Box( 3, 13, -2,  3, 18, 1, whi); m.Set(4, 17, 0, whi); m.Set(4, 15, -1, whi); m.Set(4, 13, 0, whi);
            m.Box(-3, 13, -3,  2, 17, -3, whi);
            m.Muzzle = new Vector3(-0.5f, 27, 0.5f);
            return m;
        }
        public static VoxelModel Jinbe()
        {
            // a broad figure in a kimono with a sash and hair tied back
            var m = new VoxelModel();
            // Built without Body at a broad scale: legs four cells wide up to y 2, a kimono at y
            // 3..10 with a sash at y 4..5, and a head at x -4..3, y 11..16. Muzzle at (5.5, 8, 6)
            // is one step past the forward hand at x 5..6, z 3..5.
            Color32 skin = C("");
            Color32 skinDk = C("");
            Color32 kimono = C("e8902a");
            Color32 kimonoDk = C("c8741a");
            Color32 navy = C("23304a");
            Color32 hair = C("141216");
            Color32 mouth = C("");

            m.Box(-4, 0, -2, -1, 2, 1, navy);  m.Box(0, 0, -2, 3,  2, 1, navy);
            m.Box(-4, 0, 1, -1, 0, 2, C(""));
            m.Box(0, 0, 1, 3,  0, 2, C(""));
            // kimono with the sash and the open front
            m.Box(-5, 3, -3, 4, 10, 2, kimono);
            // The kimono's corners are cut before the sash and the open front are placed over it.
            Bevel(m, -5, 3, -3, 4, 10, 2);
            m.Box(-5, 4, -3,  4,  5,  2, navy);
            m.Box(-2, 6, 2, 1, 10, 2, skin);
            m.Set(-2, 6, 2, kimonoDk); m.Set(1, 6, 2, kimonoDk); m.Set(-2, 7, 2, kimonoDk); m.Set(1, 7, 2, kimonoDk);
            Color32 rd = C("c8282d");
            m.Box(-1, 8, 3, 0, 9, 3, rd);
            m.Set(-2, 9, 3, rd); m.Set(1, 8, 3, rd);
            m.Set(-1, 10, 3, rd); m.Set(0, 7, 3, rd);
            // head
            m.Box(-4, 11, -2, 3, 16, 3, skin);
            Bevel(m, -4, 11, -2, 3, 16, 3);
            m.Box(-4, 11, -2, 3, 11, 3, skinDk);
            // The mouth rows at y 12..13 stand out at z 4, the upper one darkened through Darker
            // at 0.8; the White cells below then recolour the ends of rows 13 and 14.
            m.Box(-3, 12, 4,  2, 12, 4, mouth);
            m.Box(-3, 13, 4,  2, 13, 4, Darker(mouth, 0.8f));
            m.Set(-3, 14, 4, White); m.Set(2, 14, 4, White);
            m.Set(-3, 13, 4, White); m.Set(2, 13, 4, White);
            m.Set(-2, 15, 3, Eye); m.Set(1, 15, 3, Eye);
            m.Box(-3, 16, 3, -2, 16, 3, hair); m.Box(1, 16, 3, 2, 16, 3, hair);
            m.Set(-4, 13, 2, C("")); m.Set(3, 14, 2, C("")); m.Set(-4, 15, 1, C(""));
            // hair, tied back in a tail
            m.Box(-4, 17, -2, 3, 17, 2, hair);
            m.Box(-4, 13, -3, 3, 17, -3, hair);
            m.Box(-5, 12, -1, -5, 16, 1, hair); m.Box(4, 12, -1, 4, 16, 1, hair);
            // The tail leaves the back of the head at z -4..-5 over y 14..17, then hangs down at z
            // -5 from y 13 to 10.
            m.Box(-1, 14, -4, 0, 17, -5, hair);
            m.Box(-1, 10, -5, 0, 13, -5, hair);
            m.Set(-1, 15, -4, C(""));
            // the right arm held forward
            m.Box(5, 7, -1, 6, 9, 2, kimono);
            m.Box(5, 7, 3, 6, 9, 5, skin);
            m.Box(5, 9, 5, 6, 9, 5, skinDk);
            // the left arm at his side
            m.Box(-7, 6, -2, -6, 9, 0, kimono);
            m.Box(-7, 5, -2, -6, 5, 0, skin);
            // The right arm reaches forward to z 5 at x 5..6; Muzzle's x 5.5 falls between those
            // two columns, and z 6 puts it one cell past the hand.
            m.Muzzle = new Vector3(5.5f, 8, 6);
            return m;
        }
    }
}
