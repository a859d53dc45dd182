/*
 * Keeps inactive copies of an item. Pull activates and hands out a copy that is not in use (an
 * inactive one), making one more copy when all are in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool<T> where T : BaseBehaviour
{
	private T item;
	private List<T> copies = new List<T>();

	public Pool( T item, int count )
	{
		this.item = item;
		for( int i = 0; i < count; i++ )
		{
			MakeCopy();
		}
	}

	private T MakeCopy()
	{
		T copy = Object.Instantiate( item ) as T;
		copy.SetActive( false );
		copies.Add( copy );
		return copy;
	}

	public T Pull()
	{
		T copy = copies.Find( c => !c.gameObject.activeSelf ) ?? MakeCopy();
		copy.SetActive( true );
		return copy;
	}
}
