/*
 * EF6 context that maps the application's tables and wraps three stored procedures. The static
 * constructor turns off database initialization, the instance constructor binds to a named
 * connection string, and OnModelCreating fixes table naming, non-conventional keys and most
 * relationships explicitly. EF builds that model once per context type and caches it, so
 * OnModelCreating runs on first use, not per instance. DbSet properties give LINQ access to each
 * table, while the procedure wrappers send raw exec statements that bypass the change tracker,
 * turning null arguments into DBNull.
 */
namespace Buisness.Core.DbContext
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using System.Data.SqlClient;
    using System.Linq;

    /// <summary>
    /// The application's EF6 context. The connection string "SelriRixEntities" and its provider
    /// come from the host's configuration; the schema is not created by EF.
    /// </summary>
    public partial class SelriRixEntities : System.Data.Entity.DbContext
    {
        static SelriRixEntities()
        {
            // Runs once before the type is first used. A null initializer means EF never creates,
            // migrates or checks the schema, so entity changes must match the existing tables by
            // hand.
            Database.SetInitializer<SelriRixEntities>(null);
        }

        /// <summary>
        /// The name= form makes EF require that exact configuration entry and throw if it is
        /// missing, instead of building a database by convention.
        /// </summary>
        public SelriRixEntities()
            : base("name=SelriRixEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, EF would expect pluralized table names, e.g. entity Trip in table
            // Trips; removed, tables default to the class name, so Trip maps to Trip.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();

            // These key names are neither Id nor class name plus Id, so EF's key convention would
            // not pick them; HasKey sets each explicitly.
            modelBuilder.Entity<CustomTripOffer>().HasKey(x => x.OfferId);
            modelBuilder.Entity<CustomTripOfferParticipend>().HasKey(x => x.ParticipentId);
            modelBuilder.Entity<CustomTripOrder>().HasKey(x => x.OrderId);
            modelBuilder.Entity<CustomTripRequest>().HasKey(x => x.ReferenceId);
            modelBuilder.Entity<FavtTrip>().HasKey(x => x.favt_id);

            // One-to-one: each Address and OperatorInfo depends on exactly one User, and a User
            // has at most one of each. EF6 makes the dependent's primary key its foreign key too,
            // so an Address shares its User's key value.
            modelBuilder.Entity<Address>().HasRequired(x => x.User).WithOptional(x => x.Address);
            modelBuilder.Entity<OperatorInfo>().HasRequired(x => x.User).WithOptional(x => x.OperatorInfo);

            // Required one-to-many links with explicit foreign keys. EF's cascade-delete
            // convention stays on for required links, so deleting a tracked principal also marks
            // its tracked dependents deleted.
            modelBuilder.Entity<AssingedPackage>().HasRequired(x => x.User).WithMany(x => x.AssingedPackages).HasForeignKey(x => x.UId);
            modelBuilder.Entity<AssingedPackage>().HasRequired(x => x.OperatorPackage).WithMany(x => x.AssingedPackages).HasForeignKey(x => x.PackageId);
            // Optional: a null PromoId leaves a BoostPackage without a promo. WithMany() with no
            // argument gives BoostPackagesPromo no back collection, matching its class.
            modelBuilder.Entity<BoostPackage>().HasOptional(x => x.BoostPackagesPromo).WithMany().HasForeignKey(x => x.PromoId);
            modelBuilder.Entity<BoostPackageSubscription>().HasRequired(x => x.User).WithMany(x => x.BoostPackageSubscriptions).HasForeignKey(x => x.UId);
            modelBuilder.Entity<City>().HasRequired(x => x.Province).WithMany().HasForeignKey(x => x.ProvincesId);
            modelBuilder.Entity<Complaint>().HasRequired(x => x.User).WithMany(x => x.Complaints).HasForeignKey(x => x.UId);
            // TypeId is optional, so a contact number may have no Contacttype.
            modelBuilder.Entity<ContactNumber>().HasOptional(x => x.Contacttype).WithMany(x => x.ContactNumbers).HasForeignKey(x => x.TypeId);
            modelBuilder.Entity<ContactNumber>().HasRequired(x => x.User).WithMany(x => x.ContactNumbers).HasForeignKey(x => x.UId);

            // The principal keys here are OfferId, ParticipentId, OrderId and ReferenceId from the
            // HasKey calls above, so every ReqId maps to CustomTripRequest.ReferenceId.
            modelBuilder.Entity<CustomTripOffer>().HasRequired(x => x.CustomTripOfferParticipend).WithMany(x => x.CustomTripOffers).HasForeignKey(x => x.ParticipentId);
            modelBuilder.Entity<CustomTripOfferAttachment>().HasRequired(x => x.CustomTripOffer).WithMany(x => x.CustomTripOfferAttachments).HasForeignKey(x => x.OfferId);
            modelBuilder.Entity<CustomTripOfferParticipend>().HasRequired(x => x.User).WithMany(x => x.CustomTripOfferParticipends).HasForeignKey(x => x.OperatorId);
            modelBuilder.Entity<CustomTripOfferParticipend>().HasRequired(x => x.CustomTripRequest).WithMany(x => x.CustomTripOfferParticipends).HasForeignKey(x => x.ReqId);
            modelBuilder.Entity<CustomTripOrder>().HasRequired(x => x.CustomTripRequest).WithMany(x => x.CustomTripOrders).HasForeignKey(x => x.ReqId);
            modelBuilder.Entity<CustomTripOrder>().HasRequired(x => x.CustomTripOfferParticipend).WithMany(x => x.CustomTripOrders).HasForeignKey(x => x.ParticipentId);
            modelBuilder.Entity<CustomTripOrder>().HasRequired(x => x.CustomTripOffer).WithMany(x => x.CustomTripOrders).HasForeignKey(x => x.AcceptedOfferId);
            // Two links to User, OrderBy and OrderTo, need their own navigations and collections
            // (User/CustomTripOrders, User1/CustomTripOrders1), since EF cannot pair two same-type
            // links by convention.
            modelBuilder.Entity<CustomTripOrder>().HasRequired(x => x.User).WithMany(x => x.CustomTripOrders).HasForeignKey(x => x.OrderBy);
            modelBuilder.Entity<CustomTripOrder>().HasRequired(x => x.User1).WithMany(x => x.CustomTripOrders1).HasForeignKey(x => x.OrderTo);
            modelBuilder.Entity<CustomTripReqAttachment>().HasRequired(x => x.CustomTripRequest).WithMany(x => x.CustomTripReqAttachments).HasForeignKey(x => x.ReqId);
            // FromCountry and ToCountry are two required Country links with no back collection;
            // the VisitPlace pair below follows the same doubled pattern with collections.
            modelBuilder.Entity<CustomTripRequest>().HasRequired(x => x.Country).WithMany().HasForeignKey(x => x.FromCountry);
            modelBuilder.Entity<CustomTripRequest>().HasRequired(x => x.Country1).WithMany().HasForeignKey(x => x.ToCountry);
            modelBuilder.Entity<CustomTripRequest>().HasRequired(x => x.VisitPlace).WithMany(x => x.CustomTripRequests).HasForeignKey(x => x.FromPlace);
            modelBuilder.Entity<CustomTripRequest>().HasRequired(x => x.VisitPlace1).WithMany(x => x.CustomTripRequests1).HasForeignKey(x => x.ToPlace);
            modelBuilder.Entity<CustomTripRequest>().HasRequired(x => x.User).WithMany(x => x.CustomTripRequests).HasForeignKey(x => x.CreatedBy);
            // OperatorId is optional, so a request may have no operator User, while CreatedBy
            // above is required.
            modelBuilder.Entity<CustomTripRequest>().HasOptional(x => x.User1).WithMany(x => x.CustomTripRequests1).HasForeignKey(x => x.OperatorId);
            // For custom trip reviews, TId points to CustomTripRequest, not Trip, and two User
            // links split into UId and OperatorId.
            modelBuilder.Entity<CustomTripReview>().HasRequired(x => x.CustomTripRequest).WithMany(x => x.CustomTripReviews).HasForeignKey(x => x.TId);
            modelBuilder.Entity<CustomTripReview>().HasRequired(x => x.User).WithMany(x => x.CustomTripReviews).HasForeignKey(x => x.UId);
            modelBuilder.Entity<CustomTripReview>().HasRequired(x => x.User1).WithMany(x => x.CustomTripReviews1).HasForeignKey(x => x.OperatorId);

            modelBuilder.Entity<DayPlan>().HasRequired(x => x.Iternaryplan).WithMany(x => x.DayPlans).HasForeignKey(x => x.DyId);
            // FavtTrip uses user_id and trip_id as foreign keys, beside the favt_id key set above.
            modelBuilder.Entity<FavtTrip>().HasRequired(x => x.User).WithMany(x => x.FavtTrips).HasForeignKey(x => x.user_id);
            modelBuilder.Entity<FavtTrip>().HasRequired(x => x.Trip).WithMany(x => x.FavtTrips).HasForeignKey(x => x.trip_id);
            // Optional UId, so a licence row may exist without a User.
            modelBuilder.Entity<LicenceNo>().HasOptional(x => x.User).WithMany(x => x.LicenceNoes).HasForeignKey(x => x.UId);
            modelBuilder.Entity<PackagesRule>().HasRequired(x => x.OperatorPackage).WithMany(x => x.PackagesRules).HasForeignKey(x => x.PackageId);
            modelBuilder.Entity<PromoTbl>().HasRequired(x => x.User).WithMany(x => x.PromoTbls).HasForeignKey(x => x.UId);
            modelBuilder.Entity<SubscriptionPackage>().HasRequired(x => x.User).WithMany(x => x.SubscriptionPackages).HasForeignKey(x => x.UId);
            // OId is optional, unlike UId, so a subscription may have no OperatorPackage.
            modelBuilder.Entity<SubscriptionPackage>().HasOptional(x => x.OperatorPackage).WithMany(x => x.SubscriptionPackages).HasForeignKey(x => x.OId);

            // Every trip requires a User via UId; bookings, comments, reviews and views each
            // require both a Trip via TId and a User via UId.
            modelBuilder.Entity<Trip>().HasRequired(x => x.User).WithMany(x => x.Trips).HasForeignKey(x => x.UId);
            modelBuilder.Entity<TripBooking>().HasRequired(x => x.Trip).WithMany(x => x.TripBookings).HasForeignKey(x => x.TId);
            modelBuilder.Entity<TripBooking>().HasRequired(x => x.User).WithMany(x => x.TripBookings).HasForeignKey(x => x.UId);
            // SelectedCancelOption is optional, so a booking may have no CancellationOption.
            modelBuilder.Entity<TripBooking>().HasOptional(x => x.CancellationOption).WithMany(x => x.TripBookings).HasForeignKey(x => x.SelectedCancelOption);
            modelBuilder.Entity<TripComment>().HasRequired(x => x.Trip).WithMany(x => x.TripComments).HasForeignKey(x => x.TId);
            modelBuilder.Entity<TripComment>().HasRequired(x => x.User).WithMany(x => x.TripComments).HasForeignKey(x => x.UId);
            modelBuilder.Entity<TripCommentsReply>().HasRequired(x => x.TripComment).WithMany(x => x.TripCommentsReplies).HasForeignKey(x => x.CommentId);
            // TripCurrentStatu requires a TripStatu via TripStatusId, and TripStatu keeps no
            // collection back.
            modelBuilder.Entity<TripCurrentStatu>().HasRequired(x => x.TripStatu).WithMany().HasForeignKey(x => x.TripStatusId);
            modelBuilder.Entity<TripReview>().HasRequired(x => x.Trip).WithMany(x => x.TripReviews).HasForeignKey(x => x.TId);
            modelBuilder.Entity<TripReview>().HasRequired(x => x.User).WithMany(x => x.TripReviews).HasForeignKey(x => x.UId);
            modelBuilder.Entity<TripView>().HasRequired(x => x.Trip).WithMany(x => x.TripViews).HasForeignKey(x => x.TId);
            modelBuilder.Entity<TripView>().HasRequired(x => x.User).WithMany(x => x.TripViews).HasForeignKey(x => x.UId);
            // SocailType is required via TypeId with no back collection, while User keeps
            // UsersSocialLinks.
            modelBuilder.Entity<UsersSocialLink>().HasRequired(x => x.SocailType).WithMany().HasForeignKey(x => x.TypeId);
            modelBuilder.Entity<UsersSocialLink>().HasRequired(x => x.User).WithMany(x => x.UsersSocialLinks).HasForeignKey(x => x.UId);
        }

        /// <summary>
        /// With pluralizing off, each set reads the table named by its entity class by default;
        /// property names such as Addresses do not name tables.
        /// </summary>
        public virtual DbSet<Address> Addresses { get; set; }
        public virtual DbSet<BoostPackageSubscription> BoostPackageSubscriptions { get; set; }
        public virtual DbSet<BoostPackage> BoostPackages { get; set; }
        public virtual DbSet<BoostPackagesPromo> BoostPackagesPromoes { get; set; }
        public virtual DbSet<CancellationOption> CancellationOptions { get; set; }
        public virtual DbSet<City> Cities { get; set; }
        public virtual DbSet<Complaint> Complaints { get; set; }
        public virtual DbSet<Country> Countries { get; set; }
        public virtual DbSet<CustomTripOfferAttachment> CustomTripOfferAttachments { get; set; }
        public virtual DbSet<CustomTripOfferParticipend> CustomTripOfferParticipends { get; set; }
        public virtual DbSet<CustomTripOffer> CustomTripOffers { get; set; }
        public virtual DbSet<CustomTripOrder> CustomTripOrders { get; set; }
        public virtual DbSet<CustomTripReqAttachment> CustomTripReqAttachments { get; set; }
        public virtual DbSet<CustomTripRequest> CustomTripRequests { get; set; }
        public virtual DbSet<DayPlan> DayPlans { get; set; }
        public virtual DbSet<ExternalLogin> ExternalLogins { get; set; }
        public virtual DbSet<Facilty> Facilties { get; set; }
        public virtual DbSet<FavtTrip> FavtTrips { get; set; }
        public virtual DbSet<ImageLibarary> ImageLibararies { get; set; }
        public virtual DbSet<Iternaryplan> Iternaryplans { get; set; }
        public virtual DbSet<LicenceNo> LicenceNoes { get; set; }
        public virtual DbSet<NotificationHistory> NotificationHistories { get; set; }
        public virtual DbSet<NotificationTrayTbl> NotificationTrayTbls { get; set; }
        public virtual DbSet<OperatorInfo> OperatorInfoes { get; set; }
        public virtual DbSet<OperatorPackage> OperatorPackages { get; set; }
        public virtual DbSet<PromoTbl> PromoTbls { get; set; }
        public virtual DbSet<Province> Provinces { get; set; }
        public virtual DbSet<Role> Roles { get; set; }
        public virtual DbSet<SubscriptionPackage> SubscriptionPackages { get; set; }
        public virtual DbSet<TripBooking> TripBookings { get; set; }
        public virtual DbSet<TripCategory> TripCategories { get; set; }
        public virtual DbSet<TripComment> TripComments { get; set; }
        public virtual DbSet<TripCommentsReply> TripCommentsReplies { get; set; }
        public virtual DbSet<TripCurrentStatu> TripCurrentStatus { get; set; }
        public virtual DbSet<TripDefult> TripDefults { get; set; }
        public virtual DbSet<TripImage> TripImages { get; set; }
        public virtual DbSet<TripReview> TripReviews { get; set; }
        /// <summary>
        /// This set holds TripStatu entities; TripCurrentStatus above holds TripCurrentStatu.
        /// </summary>
        public virtual DbSet<TripStatu> TripStatus { get; set; }
        public virtual DbSet<TripView> TripViews { get; set; }
        public virtual DbSet<Trip> Trips { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<UsersSocialLink> UsersSocialLinks { get; set; }
        public virtual DbSet<VisitPlace> VisitPlaces { get; set; }

        /// <summary>
        /// ToList runs the procedure and materializes the rows at once. Database.SqlQuery results
        /// are never tracked, so editing them saves nothing. A null tripId is sent as DBNull.Value,
        /// i.e. SQL NULL; a bare null value would make SqlClient treat the parameter as not
        /// supplied.
        /// </summary>
        public virtual List<Get_TripImage_By_TripId_Result> Get_TripImage_By_TripId(Nullable<long> tripId)
        {
            return Database.SqlQuery<Get_TripImage_By_TripId_Result>("exec Get_TripImage_By_TripId @TripId",
                new SqlParameter("TripId", (object)tripId ?? DBNull.Value)).ToList();
        }

        public virtual List<GetAllCompletedTripByUserId_Result> GetAllCompletedTripByUserId(Nullable<long> userId, Nullable<int> statusId, Nullable<int> pageNumber, Nullable<int> rowOfPage)
        {
            return Database.SqlQuery<GetAllCompletedTripByUserId_Result>("exec GetAllCompletedTripByUserId @UserId,@StatusId,@PageNumber,@RowOfPage",
                new SqlParameter("UserId", (object)userId ?? DBNull.Value),
                new SqlParameter("StatusId", (object)statusId ?? DBNull.Value),
                new SqlParameter("PageNumber", (object)pageNumber ?? DBNull.Value),
                new SqlParameter("RowOfPage", (object)rowOfPage ?? DBNull.Value)).ToList();
        }

        /// <summary>
        /// ExecuteSqlCommand bypasses the change tracker, so TripCurrentStatu entities already
        /// loaded here keep their old values. It returns the server's affected-row count, -1 if the
        /// procedure sets NOCOUNT on, and by default EF6 wraps it in a transaction when none is
        /// open.
        /// </summary>
        public virtual int UpdateAllTripCurrentStatusToFalse(Nullable<long> tripId)
        {
            return Database.ExecuteSqlCommand("exec UpdateAllTripCurrentStatusToFalse @TripId",
                new SqlParameter("TripId", (object)tripId ?? DBNull.Value));
        }
    }
}
