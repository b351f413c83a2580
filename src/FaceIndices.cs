/*
 * Struct holding three integer indices, vi, vu and vn, for one face entry.
 */
using UnityEngine;


public struct FaceIndices
{
    public int vi;
    public int vu;
    public int vn;
}
