// Small working replacement for the path-finding package: an A* search on a grid around the
// colliders of the Obstacle layer, with only the members that the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public bool error;
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public class Seeker : MonoBehaviour
    {
        const float CELL = 0.5f;
        const float CLEARANCE = 0.4f;
        const int MAX_NODES = 6000;

        /// <summary>Searches at once and hands the path to the callback; error where no way is
        /// found within MAX_NODES cells.</summary>
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            List<Collider2D> walls = Physics2D.Colliders(LayerMask.GetMask("Obstacle"));
            Func<(int x, int y), Vector3> at = c => new Vector3(start.x + c.x * CELL, start.y + c.y * CELL);
            Func<(int x, int y), bool> free = c => !walls.Any(w =>
            {
                Bounds b = w.bounds;
                Vector3 p = at(c);
                return p.x > b.min.x - CLEARANCE && p.x < b.max.x + CLEARANCE && p.y > b.min.y - CLEARANCE && p.y < b.max.y + CLEARANCE;
            });
            var goal = ((int)Math.Round((end.x - start.x) / CELL), (int)Math.Round((end.y - start.y) / CELL));
            Func<(int x, int y), float> h = c =>
            {
                int dx = Math.Abs(c.x - goal.Item1), dy = Math.Abs(c.y - goal.Item2);
                return Math.Max(dx, dy) + 0.414f * Math.Min(dx, dy);
            };

            var cost = new Dictionary<(int, int), float> { [(0, 0)] = 0 };
            var from = new Dictionary<(int, int), (int, int)>();
            var open = new PriorityQueue<(int x, int y), float>();
            open.Enqueue((0, 0), h((0, 0)));
            Path path = new Path { error = true };
            for (int expanded = 0; open.Count > 0 && expanded < MAX_NODES; expanded++)
            {
                var c = open.Dequeue();
                if (c == goal)
                {
                    for (var s = c; s != (0, 0); s = from[s]) path.vectorPath.Insert(0, at(s));
                    path.vectorPath.Add(end);
                    if (path.vectorPath.Count > 1) path.vectorPath.RemoveAt(path.vectorPath.Count - 2);
                    path.error = false;
                    break;
                }
                for (int dx = -1; dx <= 1; dx++)
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        var n = (c.x + dx, c.y + dy);
                        // No corner is cut: a diagonal step needs both straight neighbours free.
                        if ((dx == 0 && dy == 0) || (n != goal && !free(n)) || (dx != 0 && dy != 0 && (!free((c.x + dx, c.y)) || !free((c.x, c.y + dy)))))
                            continue;
                        float g = cost[c] + (dx != 0 && dy != 0 ? 1.414f : 1f);
                        if (cost.TryGetValue(n, out float old) && old <= g) continue;
                        cost[n] = g;
                        from[n] = c;
                        open.Enqueue(n, g + h(n));
                    }
            }
            // The callback runs before StartPath returns. In the Pathfinding package the path is
            // computed asynchronously and the callback usually comes on a later frame.
            callback(path);
            return path;
        }
    }
}
