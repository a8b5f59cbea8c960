/*
 * Loads per-robot material values from paint_shop/materialpropertiesdata.txt into one shared
 * ColorProperties instance and looks them up by robot, material index and texture type. A robot
 * block begins with "robot_name_start,<name>" and holds rows labelled u0, u1 or u2 with nine
 * numbers each. The block is stored when "robot_name_end" is read.
 */
using UnityEngine;
using System.Collections.Generic;
public class MaterialPropertyValues
{
    public float glossiness;
    public float shinness;
    public float reflect_value;
}

public class MaterialType
{
    public List<MaterialPropertyValues> m_listMaterialpropertyValues;
    public MaterialType()
    {
        m_listMaterialpropertyValues = new List<MaterialPropertyValues>();
    }

}

public class ShaderProperties
{
    public List<MaterialType> m_listMaterialType;
    public ShaderProperties()
    {
        m_listMaterialType = new List<MaterialType>();
    }
}

public class ColorProperties
{
    private static ColorProperties m_objInstance;
    public string m_objRobotName;
    private ShaderProperties m_objshaderproperties;
    private Dictionary<string, ShaderProperties> m_DictShaderProperties = new Dictionary<string, ShaderProperties>();


    private ColorProperties()
    {
        Init();
    }
    public static ColorProperties Instance
    {
        get
        {
            if (m_objInstance == null)
            {
                m_objInstance = new ColorProperties();
            }
            return m_objInstance;
        }
    }

    /// <summary>
    /// The current robot name and ShaderProperties carry over between rows, so u rows must come
    /// after a start line. Unknown first fields are ignored.
    /// </summary>
    void Init()
    {
        string strData = Utility.GetFileData("paint_shop/materialpropertiesdata.txt");
        string[] lines = Globals.Split(strData, '\n', false);


        foreach (string line in lines)
        {
            if (line.StartsWith("#") || line.Trim() == string.Empty)
            {
                continue;
            }


            string[] values = line.Split(',');

            switch (values[0].Trim())
            {
                case "robot_name_start":
                    m_objRobotName = values[1].Trim();
                    m_objshaderproperties = new ShaderProperties();
                    break;
                // The three labels are handled alike: each row adds one MaterialType in file
                // order, so list position, not the label, decides the material index.
                case "u0":
                case "u1":
                case "u2":
                    MaterialType objmaterialtype = new MaterialType();
                    int index = 1;
                    // The nine values form three glossiness, shinness, reflect_value triples. They
                    // are parsed with the invariant culture, so '.' is the decimal point whatever
                    // the device locale.
                    for (int i = 0; i < 3; i++)
                    {
                        MaterialPropertyValues objpropValues = new MaterialPropertyValues();
                        objpropValues.glossiness = System.Convert.ToSingle(values[index++], System.Globalization.CultureInfo.InvariantCulture);
                        objpropValues.shinness = System.Convert.ToSingle(values[index++], System.Globalization.CultureInfo.InvariantCulture);
                        objpropValues.reflect_value = System.Convert.ToSingle(values[index++], System.Globalization.CultureInfo.InvariantCulture);
                        objmaterialtype.m_listMaterialpropertyValues.Add(objpropValues);
                    }

                    m_objshaderproperties.m_listMaterialType.Add(objmaterialtype);
                    break;
                case "robot_name_end":
                    // Add throws if a robot name appears in two blocks.
                    m_DictShaderProperties.Add(m_objRobotName, m_objshaderproperties);
                    break;
            }
        }

        return;
    }

    /// <summary>
    /// Returns null for NO_PAINT or an unknown robot. Otherwise it picks the robot's material by
    /// material_index and the triple by texturtype, both as enum integers.
    /// </summary>
    public MaterialPropertyValues GetMaterialPropertyValues(string roboname, eMaterialIndex material_index, eTextureType texturtype)
    {
        if (texturtype == eTextureType.NO_PAINT)
        {
            return null;
        }

        MaterialPropertyValues materialvalue = null;
        if (m_DictShaderProperties.ContainsKey(roboname))
        {
            ShaderProperties objshaderproperties = m_DictShaderProperties[roboname];
            materialvalue = objshaderproperties.m_listMaterialType[(int)material_index].m_listMaterialpropertyValues[(int)texturtype];

        }

        return materialvalue;
    }
}
