/*
 * Declares loading all contacts as a list and saving a list, with success reported as a bool.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IContactService
{
    Task<List<Contact>> GetMany();
    Task<bool> Save(List<Contact> contacts);
}
