/*
 * Contract for octree items, each giving a Unity Vector3 position and a float size.
 */
using UnityEngine;

public interface OctreeItem {
	Vector3 GetPosition();
	float GetSize();
}
