/*
 * Stores and reads per-node values in a LayoutNode's RuntimeData table, reporting success as a
 * bool rather than failing on a null node.
 */
using System;


internal class NodeDataHelper {
    public static bool SetRuntimeData(LayoutNode node, object key, object data) {
        
        if (node != null) {
            node.RuntimeData[key] = data;
            return true;
        }
        return false;
    }

    public static bool TryGetRuntimeData(LayoutNode node, object key, out object data) {
        
        // data is cleared first, so every false return leaves it null.
        data = null;
        if (node == null)
            return false;

        if (!HasRuntimeData(node, key))
            return false;

        data = node.RuntimeData[key];

        return true;
    }

    public static bool HasRuntimeData(LayoutNode node, object key) {
        // The node is read without a null check, so the caller must pass a non-null node;
        // TryGetRuntimeData checks for null before calling this.
        return node.RuntimeData.Contains(key);
    }
}
