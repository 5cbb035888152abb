/*
 * Contract for config records that fill themselves from an XML element and report whether that
 * succeeded.
 */
using System.Xml.Linq;
namespace GameCore.Loader {
	public interface ICfgEntry
	{
		bool Load(XElement element);
	}
}
