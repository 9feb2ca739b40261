/*
 * Behaves exactly as ObjectScript, having no members of its own.
 */
using UnityEngine;
using System.Collections;

public class HumanScript : ObjectScript {
}
