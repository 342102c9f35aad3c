/*
 * Holds a name with major and minor unsigned numbers.
 */
using Simulation;
using UnityEngine;
using Svelto.Context;
using Svelto.Factories;

sealed class PayloadInfo
{
	public string Name;

	public uint Major;

	public uint Minor;
}
