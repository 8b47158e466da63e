/*
 * Declares a callback delegate taking one string and returning nothing.
 */
using UnityEngine;

public delegate void testFuncCallback(string testString);
