/*
 * Component holding a public integer-to-integer dictionary that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PsdImportedOutput : MonoBehaviour
{
	public Dictionary<int, int> references = new Dictionary<int, int>();
}
