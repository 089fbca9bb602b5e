/*
 * Marks where a segment ends, links its owner to the next segment, and exposes tags.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia
{
    public class SegmentExit : MonoBehaviour, ITaggable<ExitTag>
    {
        public Segment segment;
        public Segment nextSegment;
        public List<ExitTag> tags = new List<ExitTag>();
        public List<ExitTag> GetTags()
        {
            return tags;
        }
    }
}
