using System.Collections.Generic;

namespace reWASDEngine.Utils
{
    /// <summary>
    /// A directed graph whose vertices are values (for example layer numbers): an edge a -> b
    /// says b can be reached from a in one step. Vertices exist only once an edge touches them.
    /// </summary>
    public class Graph<T>
    {
        public class Vertex
        {
            public T Value { get; }

            public List<Vertex> Edges { get; } = new List<Vertex>();

            public Vertex(T value)
            {
                Value = value;
            }
        }

        private readonly Dictionary<T, Vertex> _vertices = new Dictionary<T, Vertex>();

        /// <summary>
        /// Adds the edge from -> to, creating missing vertices; a repeated edge is kept once.
        /// </summary>
        public void AddEdge(T from, T to)
        {
            var fromVertex = GetOrAddVertex(from);
            var toVertex = GetOrAddVertex(to);
            if (!fromVertex.Edges.Contains(toVertex))
            {
                fromVertex.Edges.Add(toVertex);
            }
        }

        /// <summary>
        /// Null when no edge touches the value.
        /// </summary>
        public Vertex FindVertex(T value)
        {
            return _vertices.TryGetValue(value, out var vertex) ? vertex : null;
        }

        /// <summary>
        /// True when to can be reached from from by following edges; a vertex reaches itself.
        /// </summary>
        public bool PathExist(Vertex from, Vertex to)
        {
            var visited = new HashSet<Vertex>();
            var pending = new Stack<Vertex>();
            pending.Push(from);

            while (pending.Count > 0)
            {
                var vertex = pending.Pop();
                if (vertex == to)
                {
                    return true;
                }

                if (visited.Add(vertex))
                {
                    vertex.Edges.ForEach(pending.Push);
                }
            }

            return false;
        }

        private Vertex GetOrAddVertex(T value)
        {
            if (!_vertices.TryGetValue(value, out var vertex))
            {
                vertex = new Vertex(value);
                _vertices.Add(value, vertex);
            }

            return vertex;
        }
    }
}
