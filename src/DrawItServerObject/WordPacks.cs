/*
 * Describes the word-pack document from the server: a packs array whose entries each carry a name,
 * an inventory item code and a string array; WordsServer uses this type as its cache search type.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;
namespace DrawItServerObject {
[System.Serializable]
public class WordPacks : Evrario.ServerObjectDocument {
	public WordPacks.Pack[] packs = null; 
	protected override void AddMappings() {
		base.AddMappings();
		AddMapping<WordPacks.Pack[]>("packs", () => packs);
	}
	[System.Serializable]
	public class Pack : Evrario.ServerObjectBase {
		public string name = null; 
		public string inventoryItemCode = null; 
		public string[] constantNames = null; 
		protected override void AddMappings() {
			AddMapping<string>("name", () => name);
			// These keys are snake_case, and constantNames reads from constant_ids rather than a
			// key matching its field name.
			AddMapping<string>("inventory_item_code", () => inventoryItemCode);
			AddMapping<string[]>("constant_ids", () => constantNames);
		}
	}
}
}
