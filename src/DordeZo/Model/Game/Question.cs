/*
 * Holds one quiz question: the location it asks about, its answer options, the index of the
 * correct option and the index the player picked.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace DordeZo.Model.Game
{
    public class Question
    {
        public string locationId { get; set; }
        public string locationName { get; set; }
        public Option[] options { get; set; }

        public int answerIndex { get; set; }
        public int selectIndex { get; set; }

        /// <summary>
        /// Derived from the two indexes, so it is left out of JSON serialization.
        /// </summary>
        [JsonIgnore]
        public bool IsBingo
        {
            get { return selectIndex == answerIndex; }
        }

        public class Option
        {
            public string locationId { get; set; }
            public string name { get; set; }
        }
    }
}
