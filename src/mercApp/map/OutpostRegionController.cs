/*
 * A region controller that also carries an icon for a robbery countdown.
 */
using UnityEngine;

namespace mercApp.map {
	public class OutpostRegionController : RegionController {
		public RobberyIcon robberyIcon;
	}
}
