/*
 * Contract for XML config tables: Path gives the file under streaming assets, and Load reads it.
 */
using UnityEngine;

public interface IXml {
	string Path ();
	void Load ();
}
