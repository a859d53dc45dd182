/*
 * Logs the current managed heap size, or the difference between two such readings, with a tag, and
 * returns that number.
 */
using UnityEngine;
using System;

public static class MemoryStamp {

	public static long StampMemory(string tag) {
		long mem = GC.GetTotalMemory(false);
		Debug.Log(tag + " " + mem);
		return mem;
	}
	
	public static long StampDiff(string tag, long startMem, long endMem) {
		Debug.Log (tag + " " + (endMem - startMem));
		return endMem-startMem;
	}

}
