/*
 * Concrete BaseCinematic that adds no members and keeps its behavior.
 */
using UnityEngine;

public class SimpleCinematic : BaseCinematic {

}
