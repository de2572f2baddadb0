/*
 * Names common shader texture properties, with Other for any property not listed.
 */
using UnityEngine;

namespace GARRITIX{
	[System.Serializable]
	public enum CommonShaderProperties{_MainTex,_BumpMap,_Cube,_DecalTex,_Detail,_ParallaxMap,Other};
}
