// Stand-in for the remote REST API: the search-value route and the admin routes (advisor notes, contacts, customer
// configuration, security groups, field settings, recommendation reasons, tenant settings, SMFA data points, shelf
// ingestion and shelf state). Each one reads or replaces data in the in-memory store.
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.Stubs.Api.Api;

public static class ApiAdmin
{
    public static readonly string[] ComparisonTypeKeys = { "SA_COMPTYPE_ShelfShelf", "SA_COMPTYPE_ShelfUniverse", "SA_COMPTYPE_UniverseUniverse" };

    public static void MapAdminRoutes(this RouteGroupBuilder api)
    {
        api.MapGet("searchvalues", (ApiStore s, string searchType, string matchString, string secondaryFilter, int? take, bool? inconfiguration) =>
        {
            lock (s)
            {
                var list = SearchValuesFor(s, searchType, matchString ?? string.Empty, secondaryFilter, inconfiguration ?? false);
                return new SearchValuesReadResponse { SearchValuesList = take > 0 ? list.Take(take.Value).ToList() : list };
            }
        });

        // Client required advisor notes: POST replaces the whole list.
        api.MapGet("ClientRequiredAdvisorNote", (ApiStore s) => new ClientRequiredAdvisorNotesReadResponse { ClientRequiredAdvisorNotes = s.Data.ClientRequiredAdvisorNotes });
        api.MapPost("ClientRequiredAdvisorNote", (ApiStore s, ClientRequiredAdvisorNotesUpdateRequest r) =>
        {
            lock (s)
            {
                s.Data.ClientRequiredAdvisorNotes = (r.ClientRequiredAdvisorNotes ?? new()).Where(n => !string.IsNullOrWhiteSpace(n.HeadingText)).ToList();
                return new ClientRequiredAdvisorNotesUpdateResponse { ClientRequiredAdvisorNotes = s.Data.ClientRequiredAdvisorNotes };
            }
        });

        api.MapGet("contacts", (ApiStore s) => new ContactsReadResponse { ContactList = s.Data.Contacts });
        api.MapPut("contacts", (ApiStore s, ContactsUpdateRequest r) =>
        {
            lock (s)
            {
                s.Data.Contacts = r.Contacts ?? new();
                return new ContactsUpdateResponse { Success = true };
            }
        });

        // Customer configuration: logos per culture ("" = default), admin options, languages, customer codes.
        api.MapGet("customerconfiguration/logo/{customerCode?}/{configurationCode?}", (ApiStore s, string culture) =>
        {
            lock (s)
            {
                var logo = s.Logos.GetValueOrDefault(culture ?? string.Empty) ?? s.Logos.GetValueOrDefault(string.Empty) ?? string.Empty;
                return new ConfigurationLogoReadResponse { ConfigurationLogoBase64 = logo };
            }
        });
        api.MapPost("customerconfiguration/logo", (ApiStore s, ConfigurationLogoCreateRequest r) =>
        {
            lock (s)
            {
                Convert.FromBase64String(r.ConfigurationLogoBase64 ?? string.Empty);
                s.Logos[r.CultureString ?? string.Empty] = r.ConfigurationLogoBase64 ?? string.Empty;
                // The model's Success has a private setter, so the answer is written as a plain object.
                return Results.Json(new { success = "Logo saved for " + (r.CultureString ?? "default culture") });
            }
        });
        api.MapGet("customerconfiguration/adminoptions", (ApiStore s) => new AdminOptionsReadResponse(s.Data.ConfigurationName, s.Data.ShelfMonitorForAdvisors));
        api.MapGet("customerconfiguration/languages", (ApiStore s) => new ConfigurationLanguagesReadResponse(s.Data.Languages));
        api.MapPost("customerconfiguration/upsertcustomerconfigurationcodes", (ApiStore s, CustomerConfigurationCodesUpsertRequest r) =>
        {
            lock (s)
            {
                var key = r.CustomerCode + "/" + r.ConfigurationCode;
                var existed = s.CustomerConfigurations.TryGetValue(key, out var stored);
                // A blank field of an existing customer or configuration keeps its stored value.
                var customer = s.CustomerConfigurations.Values.FirstOrDefault(c => c.CustomerCode == r.CustomerCode);
                r.CustomerName = string.IsNullOrWhiteSpace(r.CustomerName) ? customer?.CustomerName : r.CustomerName;
                r.Jurisdiction = r.Jurisdiction == Jurisdiction.NotSet && existed ? stored.Jurisdiction : r.Jurisdiction;
                r.Language = string.IsNullOrWhiteSpace(r.Language) && existed ? stored.Language : r.Language;
                s.CustomerConfigurations[key] = r;
                // The name belongs to the customer, so each of its configurations shows the latest one.
                s.CustomerConfigurations.Values.Where(c => c.CustomerCode == r.CustomerCode).ToList().ForEach(c => c.CustomerName = r.CustomerName);
                return new CustomerConfigurationCodesUpsertResponse($"{(existed ? "Updated" : "Created")} {key} ({r.CustomerName}, {r.Jurisdiction}, {r.Language})");
            }
        });

        // Peer compare client security groups: upsert by id.
        api.MapGet("peercompareclientsecuritygroup", (ApiStore s) => new ReadResponsePeerCompareClientSecurityGroup { PeerCompareClientSecurityGroupList = s.SecurityGroups });
        api.MapPut("peercompareclientsecuritygroup", (ApiStore s, UpdateRequestPeerCompareClientSecurityGroup r) =>
        {
            lock (s)
            {
                var g = r.PeerCompareClientSecurityGroup;
                if (g.Id == Guid.Empty)
                {
                    g.Id = Guid.NewGuid();
                }
                g.GroupTextSeparator = string.IsNullOrEmpty(g.GroupTextSeparator) ? "|" : g.GroupTextSeparator;
                g.PeerCompareClientSecurityGroupMembers ??= new();
                foreach (var m in g.PeerCompareClientSecurityGroupMembers)
                {
                    m.Id = m.Id == Guid.Empty ? Guid.NewGuid() : m.Id;
                    m.PeerCompareClientSecurityGroupId = g.Id;
                }
                s.SecurityGroups.RemoveAll(x => x.Id == g.Id);
                s.SecurityGroups.Add(g);
                return new UpdateResponsePeerCompareClientSecurityGroup { PeerCompareClientSecurityGroup = g };
            }
        });

        // Field settings per security type: PUT replaces the list.
        api.MapGet("peercomparefieldsettings", (ApiStore s, int securityTypeId) =>
            new PeerCompareFieldSettingsReadResponse { PeerCompareFieldSettingList = s.PeerCompareFieldSettings.GetValueOrDefault(securityTypeId) ?? new() });
        api.MapPut("peercomparefieldsettings", (ApiStore s, PeerCompareFieldSettingsUpdateRequest r) =>
        {
            lock (s)
            {
                var list = r.PeerCompareFieldSettings ?? new();
                list.ForEach(f => f.SecurityTypeId = r.SecurityTypeId);
                s.PeerCompareFieldSettings[r.SecurityTypeId] = list;
                return new PeerCompareFieldSettingsUpdateResponse { Success = true };
            }
        });
        api.MapGet("shelfmonitorfieldsettings", (ApiStore s, int securityTypeId) =>
            new ShelfMonitorFieldSettingsReadResponse { ShelfMonitorFieldSettingList = s.ShelfMonitorFieldSettings.GetValueOrDefault(securityTypeId) ?? new() });
        api.MapPut("shelfmonitorfieldsettings", (ApiStore s, ShelfMonitorFieldSettingsUpdateRequest r) =>
        {
            lock (s)
            {
                var list = r.ShelfMonitorFieldSettings ?? new();
                list.ForEach(f => f.SecurityTypeId = r.SecurityTypeId);
                s.ShelfMonitorFieldSettings[r.SecurityTypeId] = list;
                return new ShelfMonitorFieldSettingsUpdateResponse { Success = true };
            }
        });

        // Recommendation reasons and their security type mappings.
        api.MapGet("RecommendationReason", (ApiStore s) => new RecommendationReasonsReadResponse
        {
            RecommendationReasonList = s.Data.RecommendationReasons,
            AllowRecommendations = s.BoolSetting("AllowRecommendations"),
            AllowDisclosures = s.BoolSetting("AllowDisclosures")
        });
        api.MapPost("RecommendationReason", (ApiStore s, RecommendationReasonCreateRequest r) =>
        {
            lock (s)
            {
                var reason = new RecommendationReason { Id = s.Data.RecommendationReasons.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1, ReasonText = r.ReasonText };
                s.Data.RecommendationReasons.Add(reason);
                return new RecommendationReasonCreateResponse { RecommendationReason = reason };
            }
        });
        api.MapPut("RecommendationReason", (ApiStore s, RecommendationReasonUpdateRequest r) =>
        {
            lock (s)
            {
                var reason = s.Data.RecommendationReasons.First(x => x.Id == r.RecommendationReason.Id);
                reason.ReasonText = r.RecommendationReason.ReasonText;
                return new RecommendationReasonUpdateResponse { RecommendationReason = reason };
            }
        });
        api.MapDelete("RecommendationReason", (ApiStore s, int recommendationReasonId) =>
        {
            lock (s)
            {
                s.Data.RecommendationReasons.RemoveAll(x => x.Id == recommendationReasonId);
                s.Data.RecommendationReasonSecurityMappings.RemoveAll(x => x.RecommendationReasonId == recommendationReasonId);
                return new RecommendationReasonDeleteResponse();
            }
        });
        api.MapGet("RecommendationReasonSecurityMapping", (ApiStore s, int recommendationReasonId) => new RecommendationReasonSecurityMappingsReadResponse
        {
            RecommendationReasonSecurityMappingList = s.Data.RecommendationReasonSecurityMappings.Where(x => x.RecommendationReasonId == recommendationReasonId).ToList()
        });
        api.MapPost("RecommendationReasonSecurityMapping", (ApiStore s, RecommendationReasonSecurityMappingCreateRequest r) =>
        {
            lock (s)
            {
                var known = s.Data.RecommendationReasons.Any(x => x.Id == r.RecommendationReasonId);
                if (known && !s.Data.RecommendationReasonSecurityMappings.Any(x => x.RecommendationReasonId == r.RecommendationReasonId && x.SecurityTypeId == r.SecurityTypeId))
                {
                    s.Data.RecommendationReasonSecurityMappings.Add(new RecommendationReasonSecurityMapping { RecommendationReasonId = r.RecommendationReasonId, SecurityTypeId = r.SecurityTypeId });
                }
                return new RecommendationReasonSecurityMappingCreateResponse { Success = known };
            }
        });
        api.MapDelete("RecommendationReasonSecurityMapping", (ApiStore s, int recommendationReasonId, int securityTypeId) =>
        {
            lock (s)
            {
                s.Data.RecommendationReasonSecurityMappings.RemoveAll(x => x.RecommendationReasonId == recommendationReasonId && x.SecurityTypeId == securityTypeId);
                return new RecommendationReasonSecurityMappingDeleteResponse();
            }
        });

        // Tenant settings: the edited value is stored; the current value is the edited one or the default.
        api.MapGet("tenantsettings", (ApiStore s) =>
        {
            lock (s)
            {
                s.Data.TenantSettings.ForEach(t => t.CurrentValue = t.EditedValue ?? t.DefaultValue);
                return new TenantSettingsReadResponse { EditableSettings = s.Data.TenantSettings };
            }
        });
        api.MapPut("tenantsettings", (ApiStore s, TenantSettingsUpdateRequest r) =>
        {
            lock (s)
            {
                foreach (var e in r.EditableSettings ?? new())
                {
                    var t = s.Data.TenantSettings.FirstOrDefault(x => x.SettingCategory == e.SettingCategory && x.SettingName == e.SettingName);
                    if (t != null)
                    {
                        t.EditedValue = e.EditedValue;
                        t.CurrentValue = t.EditedValue ?? t.DefaultValue;
                    }
                }
                return new TenantSettingsUpdateResponse { Success = true };
            }
        });

        // SMFA data points: the firm's selection per security type, each advisor's selection (default: the firm's).
        api.MapGet("smfaconfigurationdatapoint", (ApiStore s, int securityTypeId) => new SmfaConfigurationDataPointReadManyResponse
        {
            AvailableDataPoints = AvailableDataPoints(s),
            SelectedDataPoints = s.SmfaConfigurationDataPoints.GetValueOrDefault(securityTypeId) ?? new()
        });
        api.MapPut("smfaconfigurationdatapoint", (ApiStore s, SmfaConfigurationDataPointUpdateManyRequest r) =>
        {
            lock (s)
            {
                s.SmfaConfigurationDataPoints[r.SecurityTypeId] = r.DataPointNames ?? new();
                return new SmfaConfigurationDataPointUpdateManyResponse { Success = true };
            }
        });
        api.MapGet("smfaadvisordatapoint", (ApiStore s, int securityTypeId, string advisorEmail) => new SmfaAdvisorDataPointReadManyResponse
        {
            AvailableDataPoints = AvailableDataPoints(s).Where(d => (s.SmfaConfigurationDataPoints.GetValueOrDefault(securityTypeId) ?? new()).Contains(d.DataPointName)).ToList(),
            SelectedDataPoints = AdvisorDataPoints(s, securityTypeId, advisorEmail)
        });
        api.MapPut("smfaadvisordatapoint", (ApiStore s, SmfaAdvisorDataPointUpdateManyRequest r) =>
        {
            lock (s)
            {
                s.SmfaAdvisorDataPoints[r.SecurityTypeId + "/" + r.AdvisorEmail?.ToLowerInvariant()] = r.DataPointNames ?? new();
                return new SmfaAdvisorDataPointUpdateManyResponse { Success = true };
            }
        });

        // Shelf ingestion: the posted identifiers are matched against the funds and become the client shelf.
        api.MapPost("shelf-ingestion", (ApiStore s, ShelfIngestionRequest r, string shelfName, string shelfDate) =>
        {
            lock (s)
            {
                return Ingest(s, r, shelfName, shelfDate);
            }
        });
        api.MapGet("shelf-state", (ApiStore s) =>
        {
            lock (s)
            {
                // The security types a shelf applies to, whether or not it is applied now.
                var filtered = s.Data.SecurityTypes.Where(t => s.FundsOfType(t.Id).Any()).Select(t => t.Name).ToList();
                return new ShelfStateReadResponse
                {
                    ShelfName = s.ShelfName,
                    ShelfDate = s.ShelfDate,
                    ApplyClientShelf = s.ApplyClientShelf,
                    ShelfFilteredSecurityTypes = filtered,
                    UnfilteredSecurityTypes = s.Data.SecurityTypes.Select(t => t.Name).Except(filtered).ToList(),
                    NightlyRefreshProducts = s.Data.NightlyRefreshProducts,
                    WeeklyRefreshProducts = s.Data.WeeklyRefreshProducts
                };
            }
        });
        api.MapPut("shelf-state", (ApiStore s, ShelfApplyUpdateRequest r) =>
        {
            lock (s)
            {
                s.ApplyClientShelf = r.ApplyClientShelf;
                return new ShelfApplyUpdateResponse { Status = $"Client shelf '{s.ShelfName}' is {(r.ApplyClientShelf ? "applied" : "not applied")}" };
            }
        });
    }

    private static List<SearchValues> SearchValuesFor(ApiStore s, string searchType, string match, string secondaryFilter, bool inConfiguration)
    {
        bool Has(string text) => text != null && text.Contains(match, StringComparison.OrdinalIgnoreCase);
        Enum.TryParse<SearchType>(searchType, true, out var type);
        switch (type)
        {
            case SearchType.Security:
                return s.Data.Funds.Where(f => Has(f.Name) && (string.IsNullOrEmpty(secondaryFilter) || f.Manufacturer == secondaryFilter))
                    .OrderBy(f => f.Name).Select(ApiStore.FundSearchValue).ToList();
            case SearchType.FindForPeerCompare:
                return s.Data.Funds.Where(f => Has(f.Name) || Has(f.Ticker) || Has(f.Cusip) || Has(f.FundServCode))
                    .Where(f => !(s.ApplyClientShelf && s.BoolSetting("RestrictActionsToShelf")) || s.OnShelf(f))
                    .OrderBy(f => f.Name)
                    .Select(f => new SearchValues { Id = f.Id, IdMatch = f.Id, SecurityTypeId = f.SecurityTypeId, SearchValuesSetId = f.SecurityTypeId, SearchText = $"{f.Name} ({f.Ticker})", SecondaryFilterText = s.TypeName(f.SecurityTypeId) })
                    .ToList();
            case SearchType.Manufacturer:
                return ApiStore.TextSearchValues(s.Data.Funds.Select(f => f.Manufacturer).Where(Has));
            case SearchType.SecurityType:
                return s.SecurityTypeSearchValues(inConfiguration).Where(v => Has(v.SearchText)).ToList();
            case SearchType.ShelfAnalyzerSecurityType:
            case SearchType.ShelfMonitor:
                return s.SecurityTypeSearchValues(false).Where(v => s.FundsOfType(v.IdMatch).Any() && Has(v.SearchText)).ToList();
            case SearchType.ComparisonType:
            case SearchType.ShelfAnalyzerComparisonType:
                return ComparisonTypeKeys.Select((k, i) => new SearchValues { Id = i + 1, IdMatch = i + 1, SearchValuesSetId = 1, SearchText = k }).ToList();
            default:
                return new();
        }
    }

    private static List<AvailableDataPoint> AvailableDataPoints(ApiStore s) =>
        s.Data.MonitorDataPoints.Select(d => new AvailableDataPoint { DataPointName = d.DataPointName, DisplayName = d.DisplayName }).ToList();

    public static List<string> AdvisorDataPoints(ApiStore s, int securityTypeId, string advisorEmail) =>
        s.SmfaAdvisorDataPoints.GetValueOrDefault(securityTypeId + "/" + advisorEmail?.ToLowerInvariant())
        ?? s.SmfaConfigurationDataPoints.GetValueOrDefault(securityTypeId) ?? new();

    private static ShelfIngestionResponse Ingest(ApiStore s, ShelfIngestionRequest r, string shelfName, string shelfDate)
    {
        var lists = new (string Kind, List<string> Values, Func<SeedFund, string> Field)[]
        {
            ("CUSIP", r.CUSIPs?.Identifiers.Select(i => i.CUSIP).ToList() ?? new(), f => f.Cusip),
            ("Ticker", r.TickerSymbols?.Identifiers.Select(i => i.TickerId).ToList() ?? new(), f => f.Ticker),
            ("FundServCode", r.FundServCodes?.Identifiers.Select(i => i.FundServCode).ToList() ?? new(), f => f.FundServCode),
            ("MorningstarId", r.MorningstarIds?.Identifiers.Select(i => i.MorningstarId).ToList() ?? new(), f => f.MorningstarId)
        };
        var matched = new HashSet<int>();
        var errors = new List<ShelfIngestionError>();
        long duplicated = 0, unmatched = 0;
        foreach (var (kind, values, field) in lists)
        {
            var seen = new HashSet<int>();
            long unmatchedHere = 0;
            foreach (var v in values.Where(v => !string.IsNullOrWhiteSpace(v)).Select(v => v.Trim()))
            {
                var fund = s.Data.Funds.FirstOrDefault(f => string.Equals(field(f), v, StringComparison.OrdinalIgnoreCase));
                if (fund == null)
                {
                    unmatchedHere++;
                    errors.Add(new ShelfIngestionError { Identifiers = new() { [kind] = v }, Result = ShelfIngestionResultType.Failure, ErrorMessage = $"No security matches {kind} {v}" });
                }
                else if (!seen.Add(fund.Id))
                {
                    duplicated++;
                    errors.Add(new ShelfIngestionError { Identifiers = new() { [kind] = v }, Result = ShelfIngestionResultType.Warning, ErrorMessage = $"{kind} {v} is listed more than once" });
                }
                else
                {
                    matched.Add(fund.Id);
                }
            }
            // A CSV row gives one identifier per list, so the list with most misses counts the unmatched rows.
            unmatched = Math.Max(unmatched, unmatchedHere);
        }
        // The shelf history records the securities the new shelf adds and drops.
        s.Data.ShelfHistory.Additions.AddRange(matched.Except(s.Shelf).Select(id => new SeedEvent { FundId = id }));
        s.Data.ShelfHistory.Deletions.AddRange(s.Shelf.Except(matched).Select(id => new SeedEvent { FundId = id }));
        s.Shelf = matched;
        s.ShelfName = string.IsNullOrWhiteSpace(r.ShelfName) ? shelfName : r.ShelfName;
        s.ShelfDate = DateTime.TryParse(shelfDate, out var d) ? d : r.ShelfDate?.Date ?? DateTime.Today;
        s.ApplyClientShelf = r.ApplyClientShelf;
        s.ShelfId++;
        var funds = matched.Select(s.Fund).ToList();
        long CountType(string word) => funds.Count(f => s.TypeName(f.SecurityTypeId).Contains(word, StringComparison.OrdinalIgnoreCase));
        return new ShelfIngestionResponse
        {
            IngestionId = r.IngestionId,
            UploadDate = DateTime.Now,
            ShelfId = s.ShelfId,
            ShelfStatus = ShelfActivationResult.Activated,
            IngestionResults = errors,
            ResultSummary = new ShelfIngestionResultSummary
            {
                SuccessCount = matched.Count,
                WarningCount = duplicated,
                FailureCount = unmatched,
                ShelfFunds = matched.Count + unmatched,
                MatchedFunds = matched.Count,
                MutualFunds = CountType("Mutual"),
                SegregatedFunds = CountType("Segregated"),
                ETFs = CountType("Exchange")
            }
        };
    }
}
