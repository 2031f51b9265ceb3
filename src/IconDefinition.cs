using System;
using UnityEngine;

/* IconDefinition
 * 
 * Description: Allows us to qualifiy the asset and asset reference name for
 * 		scene serialization without having to use stateful sprite references...
 * 
 * Parameters:
 * 		enabled: Is the object active?
 * 		spriteDefinitionID: The reference id of the sprite in its spritecollection
 * 		collection: The asset that houses the sprites.
 * 		
 * Accessed Statically(internally):
 * 		Nothing of interest.
 * 
 * Accessed dynamically(internally):
 * 		Nothing of interest.
 * 
 * Accessed Statically(extenally):
 * 		Nothing of interest.
 * 
 * Accessed dynamically(externally):
 * 		Nothing of interest.
 *		
 * */

[Serializable] public class IconDefinition {
	public bool enabled;
	public int spriteDefinitionID;
	public tk2dSpriteCollectionData collection;

	public void ApplyTo(tk2dSprite pTarget) {
		pTarget.SetSprite(collection, spriteDefinitionID);
	}
}
