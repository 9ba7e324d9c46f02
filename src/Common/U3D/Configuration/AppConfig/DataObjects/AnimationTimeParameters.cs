/*
 * Holds animation durations read from XML: each AnimationTime element gives a Name attribute and a
 * Seconds attribute, and AnimationTimeParameters collects them in an array. AnimationTimesByName
 * turns that array into a name-to-seconds dictionary the first time it is read. ToString prints
 * only that cached dictionary, so it shows just the heading until AnimationTimesByName has been
 * read once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "AnimationTimeParameters")]
    public class AnimationTimeParameters
    {
        [XmlArray(ElementName = "AnimationTimes")]
        public AnimationTime[] AnimationTimes { get; set; }

        /// <summary>
        /// Built once on first read, so later changes to AnimationTimes are not reflected. A null
        /// array throws NullReferenceException, and a repeated Name makes Add throw
        /// ArgumentException; because the field is assigned before the loop, entries added before
        /// the throw stay cached.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, float> AnimationTimesByName
        {
            get
            {
                if (null == _animationTimesByName)
                {
                    _animationTimesByName = new Dictionary<string, float>();
                    foreach (var at in AnimationTimes)
                    {
                        _animationTimesByName.Add(at.Name, at.Seconds);
                    }
                }
                return _animationTimesByName;
            }
        }
        private IDictionary<string, float> _animationTimesByName;

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[AnimationTimeParameters]");
            if (null != _animationTimesByName)
            {
                foreach (var at in _animationTimesByName)
                {
                    // Each entry prints as a KeyValuePair, so a pair BonusClose with 1.5 seconds
                    // appears as "animTime: [BonusClose, 1.5]".
                    sb.AppendLine("animTime: " + at);
                }
            }
            return sb.ToString();
        }

        #endregion
    }

    [XmlRoot(ElementName = "AnimationTime")]
    public class AnimationTime
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        [XmlAttribute(AttributeName = "Seconds")]
        public float Seconds { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[AnimationTime]");
            sb.AppendLine("Name: " + Name);
            sb.AppendLine("Seconds: " + Seconds);
            return sb.ToString();
        }
        #endregion
    }
}
