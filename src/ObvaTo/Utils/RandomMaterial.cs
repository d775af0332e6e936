/*
 * Hands out random colour codes from a short look-ahead queue, so callers can peek at upcoming
 * codes before taking them, and maps each code to a loaded material or a plain Color. All state is
 * static and built lazily by Initialize, which the getters call first; GetRandomMaterialCode and
 * UpdateAvailableColors do not call it directly. Each new code is drawn from the first
 * numberOfColors codes and redrawn until it is in usableColors. SetNumberOfColors resets both the
 * usable set and the queue. UpdateAvailableColors adjusts the usable set from per-code counts and
 * purges newly excluded codes from the queue.
 */
using System.Collections.Generic;
using UnityEngine;


namespace ObvaTo.Utils
{
    public class RandomMaterial : MonoBehaviour
    {
        /// <summary>
        /// Plain codes take values 0 to 7 and T-prefixed codes 8 to 15; each value indexes
        /// materialCache, and random draws take values 0 up to numberOfColors - 1 in this order.
        /// </summary>
        public enum MaterialCode { Red, Blue, Green, Yellow, Pink, Cyan, Black, Gray, TRed, TBlue, TGreen, TYellow, TPink, TCyan, TBlack, TGray }

        /// <summary>
        /// Equals the number of MaterialCode values and of materials loaded into materialCache;
        /// SetNumberOfColors and UpdateAvailableColors cap at it.
        /// </summary>
        public const int maximumNumberOfColors = 16;
        private const string pathMaterials = "Materials/";

        /// <summary>
        /// 0 means not yet set, and Initialize then picks 4; it is the exclusive upper bound of
        /// draws, so 4 allows Red, Blue, Green and Yellow.
        /// </summary>
        private static int numberOfColors = 0;
        /// <summary>
        /// Length of the look-ahead queue, so FindNextMaterialCode can peek at indices 0 to 2.
        /// </summary>
        private static int predictabilityDistance = 3;

        /// <summary>
        /// Indexed by (int)MaterialCode, so the load order below must follow the enum order.
        /// </summary>
        private static List<Material> materialCache;
        /// <summary>
        /// Upcoming codes with the front at index 0; setting it to null makes the next Initialize
        /// rebuild it with fresh draws.
        /// </summary>
        private static List<MaterialCode> randomMaterialCodes;
        /// <summary>
        /// A drawn code is kept only if listed here; ReactivateColor can add codes at or above
        /// numberOfColors, but those are never drawn.
        /// </summary>
        private static List<MaterialCode> usableColors = new List<MaterialCode>();

        /// <summary>
        /// Can be called repeatedly, since each part is built only when missing. When
        /// numberOfColors is 0, SetNumberOfColors(4) re-enters this method, which loads the
        /// materials and builds the queue, so the checks below then find both already set.
        /// </summary>
        private static void Initialize()
        {
            if (numberOfColors == 0)
            {
                SetNumberOfColors(4);
            }

            if (materialCache == null)
            {
                materialCache = new List<Material>();
                materialCache.Add(Resources.Load(pathMaterials + "color_red", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "color_blue", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "color_green", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "color_yellow", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "color_pink", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "color_cyan", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "color_black", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "color_gray", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "colort_red", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "colort_blue", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "colort_green", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "colort_yellow", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "colort_pink", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "colort_cyan", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "colort_black", typeof(Material)) as Material);
                materialCache.Add(Resources.Load(pathMaterials + "colort_gray", typeof(Material)) as Material);
            }

            if (randomMaterialCodes == null)
            {
                randomMaterialCodes = new List<MaterialCode>();

                // Red placeholders give the queue its full length so the refills below can shift
                // it; three refills push them all out: [Red,Red,Red] becomes [Red,Red,a], then
                // [Red,a,b], then [a,b,c].
                for (int i = 0; i < predictabilityDistance; i++)
                {
                    randomMaterialCodes.Add(MaterialCode.Red);
                }

                for (int i = 0; i < predictabilityDistance; i++)
                {
                    FillPredictableMaterials();
                }
            }
        }

        /// <summary>
        /// Drops the entry at start by shifting later entries one step toward the front, then
        /// appends a fresh draw at the end. With start 0 this is a plain dequeue: [a,b,c] returns a
        /// and leaves [b,c,d]. A start outside the queue falls back to 0.
        /// </summary>
        private static MaterialCode FillPredictableMaterials(int start = 0)
        {
            if (start < 0 || start >= predictabilityDistance)
            {
                start = 0;
            }

            // Read before the shift, so the result is the old front even when start is above 0:
            // with start 1, [a,b,c] becomes [a,c,d] and a is still returned.
            MaterialCode code = randomMaterialCodes[0];

            for (int i = start; i < predictabilityDistance - 1; i++)
            {
                randomMaterialCodes[i] = randomMaterialCodes[i + 1];
            }

            randomMaterialCodes[predictabilityDistance - 1] = GetRandomMaterialCode();

            return code;
        }

        /// <summary>
        /// Draws from 0 to numberOfColors - 1, because the int overload of Random.Range excludes
        /// its maximum, until the code is in usableColors. With 4 colours and Blue ignored, a draw
        /// of 1 is rejected and redrawn. After 128 draws the last one is returned even if unusable,
        /// which always happens when usableColors is empty.
        /// </summary>
        public static MaterialCode GetRandomMaterialCode()
        {
            MaterialCode color;

            int triesToFindUsableColor = 0;

            do
            {
                color = (MaterialCode)Random.Range(0, numberOfColors);
                triesToFindUsableColor++;

                if (triesToFindUsableColor >= 128)
                {
                    break;
                }
            }
            while (usableColors.IndexOf(color) == -1);

            return color;
        }

        /// <summary>
        /// Takes the front and refills the end, so if nothing changes the queue in between,
        /// successive calls return what FindNextMaterialCode(0), (1) and (2) showed beforehand.
        /// </summary>
        public static MaterialCode GetNextMaterialCode()
        {
            Initialize();

            return FillPredictableMaterials();
        }

        /// <summary>
        /// Reads without consuming: 0 is the code the next GetNextMaterialCode returns, and indices
        /// outside the queue read index 0.
        /// </summary>
        public static MaterialCode FindNextMaterialCode(int successor = 0)
        {
            Initialize();

            if (successor < 0 || successor >= predictabilityDistance)
            {
                successor = 0;
            }

            return randomMaterialCodes[successor];
        }

        /// <summary>
        /// Yields null for a code whose material asset was not found, since Resources.Load then
        /// returns null.
        /// </summary>
        public static Material GetMaterialByMaterialCode(MaterialCode materialCode)
        {
            Initialize();

            return materialCache[(int)materialCode];
        }

        /// <summary>
        /// T-prefixed codes give the same Color as their plain counterparts; yellow and pink are
        /// built from explicit RGB values, and any value outside the cases, such as an integer cast
        /// beyond the enum, gives white.
        /// </summary>
        public static Color GetColorByMaterialCode(MaterialCode materialCode)
        {
            Initialize();

            switch (materialCode)
            {
                case MaterialCode.Red:
                    return Color.red;
                case MaterialCode.Blue:
                    return Color.blue;
                case MaterialCode.Green:
                    return Color.green;
                case MaterialCode.Yellow:
                    return new Color(1.0f, 1.0f, 0.0f);
                case MaterialCode.Pink:
                    return new Color(1.0f, 0.0f, 1.0f);
                case MaterialCode.Cyan:
                    return Color.cyan;
                case MaterialCode.Black:
                    return Color.black;
                case MaterialCode.Gray:
                    return Color.gray;
                case MaterialCode.TRed:
                    return Color.red;
                case MaterialCode.TBlue:
                    return Color.blue;
                case MaterialCode.TGreen:
                    return Color.green;
                case MaterialCode.TYellow:
                    return new Color(1.0f, 1.0f, 0.0f);
                case MaterialCode.TPink:
                    return new Color(1.0f, 0.0f, 1.0f);
                case MaterialCode.TCyan:
                    return Color.cyan;
                case MaterialCode.TBlack:
                    return Color.black;
                case MaterialCode.TGray:
                    return Color.gray;
            }

            return Color.white;
        }

        /// <summary>
        /// Accepts 1 to maximumNumberOfColors; any other value returns false and changes nothing.
        /// On success it replaces usableColors with the first number codes, which discards earlier
        /// IgnoreColor and ReactivateColor changes, and rebuilds the whole queue.
        /// </summary>
        public static bool SetNumberOfColors(int number)
        {
            if (number > 0 && number <= maximumNumberOfColors)
            {
                numberOfColors = number;

                // usableColors is rebuilt before the refill, so those refill draws check against
                // the new usable set.
                usableColors.Clear();
                for (int i = 0; i < number; i++)
                {
                    usableColors.Add((MaterialCode)i);
                }

                // Without this, Initialize would keep the old queue, which could hold codes
                // outside the new range.
                randomMaterialCodes = null;  // force reinitialization
                Initialize();
                return true;
            }

            return false;
        }

        /// <summary>
        /// colorCount[i] is the count for code i, and only the first 16 entries are read. A nonzero
        /// count makes the code usable; a zero removes it from usableColors and from the queue.
        /// </summary>
        public static void UpdateAvailableColors(int[] colorCount)
        {
            int count = colorCount.Length;
            if (count >= maximumNumberOfColors)
            {
                count = maximumNumberOfColors;
            }

            // All reactivations run before any removal so IgnoreColor redraws from the full new
            // set. With usableColors {Red} and counts [0, 3], Blue is added first, then removing
            // Red leaves {Blue}, and queued Reds become Blue. Removing first would empty the set,
            // IgnoreColor would skip its purge, and Red would stay queued.
            for(int i = 0; i < count; i++)
            {
                MaterialCode color = (MaterialCode)i;
                if (colorCount[i] != 0) {
                    ReactivateColor(color);
                }
            }
            for(int i = 0; i < count; i++)
            {
                MaterialCode color = (MaterialCode)i;
                if (colorCount[i] == 0) {
                    IgnoreColor(color);
                }
            }
        }

        /// <summary>
        /// Removes the code from usableColors before purging, so replacement draws skip it unless a
        /// draw gives up after 128 tries. Ignoring Blue with the queue [Blue, Red, Blue] gives
        /// [Red, Blue, x] at slot 0 and then [Red, x, y] at slot 1. A code not in the list changes
        /// nothing, and with no usable codes left the queue stays as it is.
        /// </summary>
        private static void IgnoreColor(MaterialCode color)
        {
            int result = usableColors.IndexOf(color);
            if (result != -1)
            {
                Debug.Log("Ignore " + color);

                usableColors.RemoveAt(result);

                if (usableColors.Count != 0)
                {
                    for (int i = 0; i < predictabilityDistance; i++)
                    {
                        int triesToFindUsableColor = 0;

                        // FillPredictableMaterials(i) moves a later entry into slot i, so the same
                        // slot is checked again, at most 128 times.
                        while (FindNextMaterialCode(i) == color)
                        {
                            FillPredictableMaterials(i);
                            triesToFindUsableColor++;

                            if (triesToFindUsableColor >= 128)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the code at the end of usableColors if absent; the queue is not touched, so the
        /// code can only appear in later draws.
        /// </summary>
        private static void ReactivateColor(MaterialCode color)
        {
            int result = usableColors.IndexOf(color);
            if (result == -1)
            {
                Debug.Log("Reactivate " + color);
                usableColors.Add(color);
            }
        }
    }
}
