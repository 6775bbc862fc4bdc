/*
 * Pools VertexRubber objects. GetVertexRubber tops the cache up to num, moves the first num
 * entries into the caller's list and removes them from the cache. RecycleVertexRubber appends a
 * list's entries back, and callers clear their own list afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MeshManager : SingletonBase<MeshManager> {
    private List<VertexRubber> vertexRubberCache = new List<VertexRubber>(1024);

    public void GetVertexRubber(List<VertexRubber> list, int num) {
        if(vertexRubberCache.Count < num) {
            int addNum = num - vertexRubberCache.Count;
            for(int i = 0; i < addNum; i++) {
                vertexRubberCache.Add(new VertexRubber());
            }
        }
        // Example: cache 3, num 5 adds 2 new objects, then moves all 5 out, leaving the cache
        // empty.
        list.AddRange(vertexRubberCache.GetRange(0, num));
        vertexRubberCache.RemoveRange(0, num);
    }

    public void RecycleVertexRubber(List<VertexRubber> list) {
        vertexRubberCache.AddRange(list);
    }

}
