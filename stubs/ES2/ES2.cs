// Stand-in for the Easy Save 2 plug-in: one JSON file per identifier under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public class ES2
{
    public static bool initialised;

    private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
    {
        ContractResolver = new UnityFieldResolver(),
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    static ES2()
    {
        Engine.Resetting += () => initialised = false;
    }

    public static void Init()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        initialised = true;
    }

    /// <summary>
    /// With encrypt set, the file is AES-GCM sealed with a key derived from the password.
    /// </summary>
    public static void Save<T>(T data, string identifier, ES2Settings settings)
    {
        // This stub writes the data as JSON text, unlike Easy Save 2, which writes its own binary
        // format.
        byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data, typeof(T), jsonSettings));
        if (settings.encrypt)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(16), nonce = RandomNumberGenerator.GetBytes(12), tag = new byte[16];
            byte[] cipher = new byte[bytes.Length];
            using (AesGcm aes = new AesGcm(Key(settings.encryptionPassword, salt), 16))
            {
                aes.Encrypt(nonce, bytes, cipher, tag);
            }
            bytes = salt.Concat(nonce).Concat(tag).Concat(cipher).ToArray();
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(PathOf(identifier), bytes);
    }

    /// <summary>
    /// Throws when the identifier was never saved or the password is wrong.
    /// </summary>
    public static T Load<T>(string identifier, ES2Settings settings)
    {
        byte[] bytes = File.ReadAllBytes(PathOf(identifier));
        if (settings.encrypt)
        {
            byte[] plain = new byte[bytes.Length - 44];
            using (AesGcm aes = new AesGcm(Key(settings.encryptionPassword, bytes.Take(16).ToArray()), 16))
            {
                aes.Decrypt(bytes.AsSpan(16, 12), bytes.AsSpan(44), bytes.AsSpan(28, 16), plain);
            }
            bytes = plain;
        }
        return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes), jsonSettings);
    }

    public static bool Exists(string identifier)
    {
        return File.Exists(PathOf(identifier));
    }

    public static void Delete(string identifier)
    {
        File.Delete(PathOf(identifier));
    }

    private static string PathOf(string identifier)
    {
        // A "?tag=" suffix on the identifier stays part of the file name in this stub, unlike Easy
        // Save 2, which keeps each tag as a separate entry inside one file.
        return Path.Combine(Application.persistentDataPath, identifier);
    }

    private static byte[] Key(string password, byte[] salt)
    {
        return Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32);
    }

    /// <summary>
    /// Unity's field rules: public instance fields and [SerializeField] private ones, base classes
    /// included; no properties, no delegates, nothing readonly or [NonSerialized].
    /// </summary>
    private class UnityFieldResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> fields = new List<MemberInfo>();
            for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fields;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Readable = property.Writable = true;
            return property;
        }

        /// <summary>
        /// Like Unity, a class needs no parameterless constructor to be loaded.
        /// </summary>
        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            if (contract.DefaultCreator == null && !objectType.IsAbstract)
            {
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
            }
            return contract;
        }
    }
}
