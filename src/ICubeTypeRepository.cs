/*
 * Declares lookups over cube types: all cubes, those in one category, or one by ID through two
 * methods, plus any pending service request.
 */
using System.Collections.Generic;
using Svelto.ServiceLayer;
using UnityEngine;

internal interface ICubeTypeRepository
{
    IServiceRequest GetPendingRequest();
    List<CubeNode> GetAllCubes();
    List<CubeNode> GetCubeTypesByCategory(CubeCategory category);
    CubeNode GetCubeType(CubeTypeID cubeTypeID);
    CubeNode FindCubeType(CubeTypeID cubeTypeID);
}
