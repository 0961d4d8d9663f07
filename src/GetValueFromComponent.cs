/*
 * Reads or writes one public field or property of a component by reflection. The component type
 * comes from the name in CHOICED_COMPONENT, resolved through OtherUtils.getType, and the member
 * from the name in CHOICED_PROPERTY_INFO. Get copies the member's value into the typed FSM slot
 * that matches the value's runtime type. Set takes the slot that matches the member's declared
 * type and writes its value back. With everyFrame set, the same step repeats in OnUpdate instead
 * of finishing.
 */
using UnityEngine;

[HutongGames.PlayMaker.ActionCategory("Custom")]
public class GetValueFromComponent : HutongGames.PlayMaker.FsmStateAction
{
    public enum Action
    {
        Get,
		Set
    }
	
	/// <summary>
	/// Selects the lookup: Field uses Type.GetField, and Property uses Type.GetProperty.
	/// </summary>
	public enum FieldType
	{
		Field = 0,
		Property = 1
	}
	
	[HutongGames.PlayMaker.RequiredField]
    public HutongGames.PlayMaker.FsmGameObject GAME_OBJECT;
	
	[HutongGames.PlayMaker.RequiredField]
    public PlayMakerFSM FSM;
    public Action action;
    public HutongGames.PlayMaker.FsmBool everyFrame;
    public HutongGames.PlayMaker.FsmString CHOICED_COMPONENT;
    public HutongGames.PlayMaker.FsmString CHOICED_PROPERTY_INFO;
	public FieldType filedType;	
	
	/// <summary>
	/// One slot per supported type; a single call reads or writes only the slots whose type matches
	/// (on Get, fsmObject takes any engine object), and all the others stay untouched.
	/// </summary>
	public HutongGames.PlayMaker.FsmBool fsmBool;
	public HutongGames.PlayMaker.FsmColor fsmColor;
	public HutongGames.PlayMaker.FsmFloat fsmFloat;
	public HutongGames.PlayMaker.FsmGameObject fsmGameObject;
	public HutongGames.PlayMaker.FsmInt fsmInt;
	public HutongGames.PlayMaker.FsmMaterial fsmMaterial;
	public HutongGames.PlayMaker.FsmObject fsmObject;
	public HutongGames.PlayMaker.FsmQuaternion fsmQuaternion;
	public HutongGames.PlayMaker.FsmRect fsmRect;
	public HutongGames.PlayMaker.FsmString fsmString;
	public HutongGames.PlayMaker.FsmTexture fsmTexture;
	public HutongGames.PlayMaker.FsmVector2 fsmVector2;
	public HutongGames.PlayMaker.FsmVector3 fsmVector3;
	
	
    public override void OnEnter()
    {
        this.Processing();
        if (!everyFrame.Value) 
        {
            Finish();
        }
    }
	
    public override void OnUpdate()
    {
        if (everyFrame.Value) this.Processing();
    }
	
	private void Processing()
	{
		// Both names must be non-empty; otherwise nothing happens, with no error or event.
		if (CHOICED_COMPONENT.Value != string.Empty && CHOICED_PROPERTY_INFO.Value != string.Empty) 
        {
            System.Type t = OtherUtils.getType(CHOICED_COMPONENT.Value);           
            Component comp = GAME_OBJECT.Value.GetComponent(t);
            // When the object has no component of that type, nothing is read or written.
            if (comp != null)
            {
                if (action == Action.Get)
                {
                    object value = null;
                    System.Type type = null;
					
					if (filedType == FieldType.Property)
					{						
						// A lookup by name alone finds only public members; the value is boxed,
						// ready for the type dispatch below.
						System.Reflection.PropertyInfo getedProp = t.GetProperty(CHOICED_PROPERTY_INFO.Value);
                    	value = getedProp.GetValue(comp, null);
                    	type = getedProp.PropertyType;
					}
					else if (filedType == FieldType.Field)
					{						
						System.Reflection.FieldInfo getedInfo = t.GetField(CHOICED_PROPERTY_INFO.Value);
						value = getedInfo.GetValue(comp);
						type = getedInfo.FieldType;
					}
					
                    // The dispatch runs on the value's actual runtime type, not on the member's
                    // declared type, which serves only for a null value.
                    this.SetValueToField(value, type);
                }
                
                if (action == Action.Set)
                {
					if (filedType == FieldType.Property)
					{						
						System.Reflection.PropertyInfo settedProperty = t.GetProperty(CHOICED_PROPERTY_INFO.Value);
                    	// The value to write is chosen by the property's declared type, so a
                    	// Vector3 property reads fsmVector3.
                    	settedProperty.SetValue(comp, this.GetValueFromField(settedProperty.PropertyType), null);
					}
					else if (filedType == FieldType.Field)
					{						
						System.Reflection.FieldInfo settedField = t.GetField(CHOICED_PROPERTY_INFO.Value);
						settedField.SetValue(comp, this.GetValueFromField(settedField.FieldType));
					}
                }
            }
            
        }
	}
	
	private void SetValueToField(object _value, System.Type _type)
	{
		// The comparisons are exact, except that fsmObject takes any engine object and fsmTexture
		// any texture, such as a Texture2D. A null member value is stored as null in the slot of
		// the member's declared type.
		System.Type vtype = _value != null ? _value.GetType() : _type;
		
		if (vtype == typeof(bool)) 
			this.fsmBool.Value = (bool)_value;
			
		if (vtype == typeof(Color)) 
			this.fsmColor.Value = (Color)_value;
			
		if (vtype == typeof(float)) 
			this.fsmFloat.Value = (float)_value;
		
		if (vtype == typeof(GameObject)) 
			this.fsmGameObject.Value = (GameObject)_value;
		
		if (vtype == typeof(int)) 
			this.fsmInt.Value = (int)_value;
		
		if (vtype == typeof(Material)) 
			this.fsmMaterial.Value = (Material)_value;
		
		if (typeof(UnityEngine.Object).IsAssignableFrom(vtype)) 
			this.fsmObject.Value = (UnityEngine.Object)_value;
		
		if (vtype == typeof(Quaternion)) 
			this.fsmQuaternion.Value = (Quaternion)_value;
		
		if (vtype == typeof(Rect)) 
			this.fsmRect.Value = (Rect)_value;

		if (vtype == typeof(string)) 
			this.fsmString.Value = (string)_value;

		if (typeof(Texture).IsAssignableFrom(vtype)) 
			this.fsmTexture.Value = (Texture)_value;

		if (vtype == typeof(UnityEngine.Vector2)) 
			this.fsmVector2.Value = (UnityEngine.Vector2)_value;

		if (vtype == typeof(UnityEngine.Vector3)) 
			this.fsmVector3.Value = (UnityEngine.Vector3)_value;		
	}
	
	/// <summary>
	/// Returns the slot value whose type equals t exactly; a declared type outside the thirteen
	/// listed here yields null.
	/// </summary>
	private object GetValueFromField(System.Type t)
	{
		if (t == typeof(bool)) return this.fsmBool.Value;
		
		if (t == typeof(Color)) return this.fsmColor.Value;
		
		if (t == typeof(float)) return this.fsmFloat.Value;
		
		if (t == typeof(GameObject)) return this.fsmGameObject.Value;
		
		if (t == typeof(int)) return this.fsmInt.Value;

		if (t == typeof(Material)) return this.fsmMaterial.Value;
		
		if (t == typeof(UnityEngine.Object)) return this.fsmObject.Value;
		
		if (t == typeof(Quaternion)) return this.fsmQuaternion.Value;
		
		if (t == typeof(Rect)) return this.fsmRect.Value;

		if (t == typeof(string)) return this.fsmString.Value;

		if (t == typeof(Texture)) return this.fsmTexture.Value;

		if (t == typeof(UnityEngine.Vector2)) return this.fsmVector2.Value;

		if (t == typeof(UnityEngine.Vector3)) return this.fsmVector3.Value;
		
		return null;		
	}
}
