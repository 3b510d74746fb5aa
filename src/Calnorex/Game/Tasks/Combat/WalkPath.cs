/*
 * Holds the ordered WalkPathNode targets an actor walks through, and builds a path from bare
 * positions in which every node shares one speed, animation and curve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Utils.Unity.Extensions;

namespace Calnorex.Game.Tasks.Combat
{
    public class WalkPath
    {
        public WalkPath(List<WalkPathNode> nodes)
        {
            this.Nodes = nodes;
        }

        public List<WalkPathNode> Nodes { get; private set; }

        /// <summary>
        /// Neither accessor checks for an empty list. The constructor accepts one, and indexing it
        /// then throws ArgumentOutOfRangeException.
        /// </summary>
        public WalkPathNode LastNode
        {
            get
            {
                return this.Nodes[this.Nodes.Count - 1];
            }
        }

        public WalkPathNode FirstNode
        {
            get
            {
                return this.Nodes[0];
            }
        }

        /// <summary>
        /// Each node faces the next position, while the last node, and any node equal to the next
        /// one, keep Quaternion.identity. Example: (0,0,0), (0,0,2), (2,0,2) give +z, +x, identity.
        /// </summary>
        public static WalkPath Create(List<Vector3> positions, float speed, string animation, string curve = "")
        {
            if (positions.Count == 0)
            {
                throw new ArgumentException("WalkPath must have at least one node.");
            }

            var nodes = new List<WalkPathNode>();
            for (int i = 0; i < positions.Count; i++)
            {
                var position = positions[i];
                var lookAtPos = (i != positions.Count - 1) ? positions[i + 1] : position;

                var orientation = Quaternion.identity;
                if (!lookAtPos.Approximately(position))
                {
                    orientation.SetLookRotation(Vector3.Normalize(lookAtPos - position));
                }

                nodes.Add(new WalkPathNode(position, orientation, speed, animation, curve));
            }

            return new WalkPath(nodes);
        }
    }
}
