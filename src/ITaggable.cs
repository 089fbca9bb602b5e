/*
 * Generic interface returning an object's tags as a list.
 */
using UnityEngine;
using System.Collections.Generic;

public interface ITaggable<T>
{
	List<T> GetTags();
}
