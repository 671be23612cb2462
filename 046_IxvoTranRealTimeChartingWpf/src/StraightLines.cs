/*
 * Keeps a thread-safe set of straight lines, each under a caller-chosen id, and copies their
 * endpoints into one Direct3D 11 dynamic vertex buffer. AddOrReplaceLine and DeleteLine change the
 * dictionary and raise a dirty flag under the same lock that Render takes. Render rebuilds the GPU
 * buffer only when that flag is set. It does not bind the buffer or issue a draw call.
 */
using System;
using System.Collections.Generic;
using SharpDX.Direct3D11;
using SharpDX;

namespace IxvoTran.RealTimeCharting.Wpf
{
    public class StraightLines
    {
        public SharpDX.Vector4 Color = SharpDX.Vector4.Zero;
        public float fLineThickness = 1.0f;

        /// <summary>
        /// Each id holds at most one line, because a second add with the same id overwrites the
        /// first.
        /// </summary>
        private Dictionary<uint, StraightLine> m_lines = new Dictionary<uint, StraightLine>();
        private object m_syncLock = new object();
        /// <summary>
        /// Starts true, so the first Render uploads whatever lines were added before it.
        /// </summary>
        private bool m_bChanged = true;

        public SharpDX.Direct3D11.Device device;
        public SharpDX.Direct3D11.VertexShader vertexShader;
        public SharpDX.Direct3D11.PixelShader pixelShader;

        private SharpDX.Direct3D11.Buffer m_vertexBuffer = null;
        /// <summary>
        /// Counts the lines the buffer was sized for, not its vertices; the buffer holds twice this
        /// many vertices.
        /// </summary>
        private int m_nVertexBufferCount = 0;

        /// <summary>
        /// Takes the same lock as Render, so a render in progress never sees a half-released
        /// buffer.
        /// </summary>
        public void Clear()
        {
            lock (m_syncLock)
            {
                m_lines.Clear();
                m_lines = null;

                vertexShader = null;
                pixelShader = null;

                device = null;

                SharpDX.Utilities.Dispose(ref m_vertexBuffer);
                m_nVertexBufferCount = 0;

                m_bChanged = true;
            }
        }

        /// <summary>
        /// Removing an id that is not present changes nothing, but still marks the set dirty and
        /// forces a re-upload.
        /// </summary>
        public void DeleteLine(uint uId)
        {
            lock (m_syncLock)
            {
                m_lines.Remove(uId);
                m_bChanged = true;
            }
        }

        public void AddOrReplaceLine(uint uId, StraightLine line)
        {
            lock (m_syncLock)
            {
                if (m_lines.ContainsKey(uId))
                {
                    m_lines[uId] = line;
                }
                else
                {
                    m_lines.Add(uId, line);
                }

                m_bChanged = true;
            }
        }

        public void Render(DeviceContext dc)
        {
            lock (m_syncLock)
            {
                if (m_bChanged == true)
                {
                    // realloc the buffer when needed
                    if (m_lines.Count != m_nVertexBufferCount)
                    {
                        // The buffer is reallocated only when the line count changes. Replacing a
                        // line keeps the count, so the buffer is reused and overwritten. At zero
                        // lines the buffer stays null and the upload below is skipped.
                        SharpDX.Utilities.Dispose(ref m_vertexBuffer);
                        m_nVertexBufferCount = 0;

                        if (m_lines.Count > 0)
                        {
                            // each line needs only 2 vertices
                            int nSize = (int)(m_lines.Count * 2 * CustomVertex.LAYOUT_SIZE_BYTES);

                            // Example: 3 lines give 6 vertices, so 6 × LAYOUT_SIZE_BYTES. Dynamic
                            // usage with CPU write access is what allows MapSubresource with
                            // WriteDiscard below. device must be set by this point.
                            m_vertexBuffer = new SharpDX.Direct3D11.Buffer(device, nSize,
                                ResourceUsage.Dynamic, BindFlags.VertexBuffer,
                                CpuAccessFlags.Write, ResourceOptionFlags.None, 0);

                            m_nVertexBufferCount = m_lines.Count;
                        }
                    }

                    if (m_vertexBuffer != null)
                    {
                        IntPtr dxDataStream = dc.MapSubresource(m_vertexBuffer,
                                                                            0,
                                                                            SharpDX.Direct3D11.MapMode.WriteDiscard,
                                                                            SharpDX.Direct3D11.MapFlags.None).DataPointer;

                        // Writes vertices[0] and vertices[1] of each line back to back in
                        // dictionary enumeration order, which fills the buffer exactly; every
                        // StraightLine needs at least two vertices.
                        foreach (KeyValuePair<UInt32, StraightLine> kvp in m_lines)
                        {
                            dxDataStream = SharpDX.Utilities.WriteAndPosition(dxDataStream, ref kvp.Value.vertices[0]);
                            dxDataStream = SharpDX.Utilities.WriteAndPosition(dxDataStream, ref kvp.Value.vertices[1]);
                        }

                        dc.UnmapSubresource(m_vertexBuffer, (int)0);
                    }

                    // Cleared even when no buffer exists, so an empty set is not reprocessed until
                    // the next change.
                    m_bChanged = false;
                }
            }
        }
    }
}
