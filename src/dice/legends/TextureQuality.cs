/*
 * Chooses a texture quality tier by comparing the screen height with each tier's stored height,
 * then gives back that tier's width and height pair.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.dice.legends
{
    public class TextureQuality
    {
        public enum Quality
        {
          SD,
          LD,
        }

        private static readonly IDictionary<Quality, int[]> _resolutions = new Dictionary<Quality, int[]>
        {
            {Quality.SD, new int[] {1620,1080}},
            {Quality.LD, new int[] {960,640}},
        };

        public static int[] ReferenceResolution
        {
            get { return new int[] { 3240, 2160 }; }
        }

        public int[] GetResolution(Quality quality)
        {
            // Returns the array held in the static table itself, so a caller that changes it
            // alters the table for every later call.
            return _resolutions[quality];
        }

        public int[] GetResolution()
        {
          return GetResolution(GetQuality(Screen.width, Screen.height));
        }

        public Quality GetQuality(int screenWidth, int screenHeight)
        {
            var minimalDistance = float.MaxValue;
            Quality closestQuality = Quality.SD;
            foreach (KeyValuePair<Quality, int[]> option in _resolutions)
            {
                // Relative gap between tier height and screen height: a 720-high screen gives SD
                // |1-1080/720|=0.5 and LD |1-640/720|≈0.11, so LD wins; a height of 0 makes every
                // gap infinite and leaves SD.
                var distance = Mathf.Abs(1-((float)option.Value[1]/screenHeight));
                if (distance >= minimalDistance)
                    continue;
                minimalDistance = distance;
                closestQuality = option.Key;
            }
            return closestQuality;
        }
    }
}
