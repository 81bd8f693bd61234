using UnityEngine;

public static class ExtensionMethods
{
	
	// Reset Transform Extension Method
	public static void ResetTransformation(this Transform trans)
	{
		trans.position = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = new Vector3(1,1,1);	
	}
		
	//Hirarchy Search Extension
	public static Transform findChildInHirarchyWithName(this Transform mytransform,string name)
	{
		
		if (mytransform.childCount > 0) 
		{
			// If childCount is greater than 0 it has children. Each child can have n children
			//do for earch loop. With each childen if mytransform is gameobject then it should return child object
			foreach(Transform child in mytransform)
			{
				if(child.gameObject.name == name){
					return child;
				}
				else if ((child.childCount > 0) && findChildInHirarchyWithName(child,name) != null  ) {
					if(name == findChildInHirarchyWithName(child,name).gameObject.name)
					{
						return findChildInHirarchyWithName (child,name);
					}
				}
			}	
		}
		else
		{
			return null;
		}
		return null;
		
	}
	
	
}
